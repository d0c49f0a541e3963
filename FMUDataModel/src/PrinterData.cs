/*
 * Holds one printer's discovered details: network identity, SNMP settings, supported page
 * description languages and storage, and its installed fonts through FontList. Instances are
 * marked serializable so BinaryFormatter can store them, which covers auto-property backing fields
 * and the private one. PrinterStatus and IsPrinterSelected raise PropertyChanged only when their
 * value actually changes. The event's backing field is excluded from serialization.
 */
using System;

using System.ComponentModel;

namespace FMUDataModel
{
    [Serializable]
    public class PrinterData: INotifyPropertyChanged
    {
        /// <summary>
        /// Has no member with value 6. SupportedStorageType is a plain int, so it needs a cast to
        /// compare with these members.
        /// </summary>
        public enum StorageType:int
        {
            OTHER   = 0,
            RAM		= 1,
            HDD		= 2,
            ROM		= 3,
            FLASH	= 4,
            VIRTUAL	= 5,
            UNKNOWN	= 7
        }
        public enum PDLType : int
        {
            PDL_PS       = 0,
            PDL_PCL      = 1,
            PDL_XL       = 2,
            PDL_XPS      = 3,
            PDL_ANY      = 4
        }

        /// <summary>
        /// A new PrinterData starts at Click. PrinterStatus is the notifying wrapper over this same
        /// value.
        /// </summary>
        public enum UserSavedState 
        {
            Saved = 0,
            Ready = 1,
            Click = 2
        }

        bool _isPrinterSelected;


        public PrinterData()
        {
            SavedState = UserSavedState.Click;
            // Created here so the font count properties work on a fresh instance. Assigning null
            // to FontList later makes those properties throw NullReferenceException.
            FontList = new FontListData();
            // The image path is built by string concatenation onto the directory of the executing
            // assembly, with a backslash separator.
            MimicPath = System.IO.Path.Combine((System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + @"\PrinterMimic\Mimic_XX_Obrefen_48x48.png"));
            
        }
        public string IPAddress { get; set; }
        public string ModelName { get; set; }
        public string SysObjId { get; set; }
        public string PrinterQueueName { get; set; }
        public string sPrinterCustomName { get; set; }
        public string sPrinterPortName { get; set; }
        public string sSNMPCommunityRead { get; set; }
        public string sSNMPCommunityWrite { get; set; }
        public string sSNMPCommunityTrap { get; set; }

        public string HostName { get; set; }
        public long lPort9100 { get; set; }
        public int SupportedStorageType { get; set; }
        public int SupportedPDLType { get; set; }
        public long eSupportedSNMPLevel { get; set; }

        public int nPCLList { get; set; }
        public int nNameIndex { get; set; }
        public int nFlashIndex { get; set; }
        public int PCLFontID { get; set; }
        public int PCLMacro { get; set; }
        public int nConnectivity { get; set; }
        int nDC200SeriesDeivce { get; set; }
        public int nRAMDownload { get; set; }

        public bool IsObrefenProduct { get; set; }
        //Font support
        public bool PCLSupport { get; set; }
        public bool PSSupport { get; set; }
        public bool XPSSupport { get; set; }
        //Storaage Support
        public bool HDDSupport { get; set; }
        public bool RAMSupport { get; set; }
        public bool FlashSupport { get; set; }
        public int SupportFlashIfNoHDD { get; set; }

        public UserSavedState SavedState { get; set; }
        public bool PCLFormat16Support { get; set; }
        public string MimicPath { get; set; }
        public bool PJLFileAccessAlertRequired { get; set; }

        /// <summary>
        /// The models that download fonts to RAM only are the low-end ones.
        /// </summary>
        public bool isLowEndDevice()
        {
            // True only when nRAMDownload is exactly 1, so 0 or 2 both give false.
            return nRAMDownload == 1;
        }

        public int PCLFontCount
        {
            get
            {
                return FontList.PCLFontsCount;
            }
        }

        public int PSFontCount
        {
            get
            {
                return FontList.PSFontsCount;
            }
        }

        public int PCLMacroFontCount
        {
            get
            {
                return FontList.PCLMacroFontsCount;
            }
        }

        public int InstalledFontCount
        {
            get
            {
                // Sums the three category counts from FontList. For example, 3 PS, 5 PCL and 2
                // macro fonts give 10.
                return FontList.PSFontsCount + FontList.PCLFontsCount + FontList.PCLMacroFontsCount;
            }
        }


        public FontListData FontList { get; set; }

        //Printer Node
        public UserSavedState PrinterStatus
        {
            get
            {
                return SavedState;
            }
            // Writes SavedState and raises the event only on a real change. Setting SavedState
            // directly changes the same value silently, so bound views won't refresh.
            set
            {
                if (SavedState != value)
                {
                    SavedState = value;
                    OnPropertyChanged("PrinterStatus");
                }
            }
        }
        public bool IsPrinterSelected
        {

            get
            {
                return _isPrinterSelected;
            }
            set
            {
                if (_isPrinterSelected != value)
                {
                    _isPrinterSelected = value;
                    OnPropertyChanged("IsPrinterSelected");
                }
            }
        }

        /// <summary>
        /// Applies to the compiler-generated delegate field. Without it, BinaryFormatter would try
        /// to serialize every subscriber along with the printer.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so that a subscriber removed between the null check and the call
            // can't cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


    }
}
