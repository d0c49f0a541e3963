using System;
using System.ComponentModel;

namespace  FMUDataModel
{

    /// <summary>
    /// This class defines the class for font data file
    /// </summary>
    [Serializable]
    public class FontData : INotifyPropertyChanged
    {
        /// <summary>
        /// This variable is used to define the supported true type font convertion supports.
        /// </summary>
        [Flags]
        public enum eTTFSupportedConversion
        {
            /// <summary>
            /// Flags, so members combine: PS | PCL is 0x03, meaning both conversions are supported.
            /// </summary>
            None = 0x00,
            PS = 0x01,
            PCL = 0x02
        };

        /// <summary>
        /// This enum is defines the different type of PDL sub types.
        /// </summary>
        public enum SupportedPDLSubType
        {
            /// <summary>
            /// Every value is explicit and the numbers have gaps, so a new member needs an unused
            /// number; Unknown_PDL is -2 in both PDL enums.
            /// </summary>
            Unknown_PDL = -2,
            PS_Type1 = 0x01,
            PS_Type3 = 0x03,
            PCL_Macro = 0x04,
            PS_UnSupported = 0x05,
            PCL_Bitmap = 0x06,
            PCL_Format10 = 0x0A,
            PCL_TrueType = 0x0F,
            PCL_Format20 = 0x14,
            PS_Type42 = 0x2A,
            PCL_UnSupported = 0x2B,
            TrueTypeFont = 0x2C,
            PRN_File = 0x2D,
            EXP_File = 0x2E,
            EXP_PS_File = 0x2F,
            EXP_PCL_File = 0x30
        }

        /// <summary>
        /// This enum is defines the different type of PDL types.
        /// </summary>
        public enum SupportedPDLType
        {
            Unknown_PDL = -2,
            PCL = 0x03,
            PS = 0x06,
            PCLMacro = 0x67,
            PSForm = 0x6A,
            TTF = 0x6B,
            PSANDPCL = 0x6C,
            EXP = 0x6D,
            EMPTY = 0x6E
        }

        /// <summary>
        /// This enum is defines the different type of Persistence types.
        /// </summary>
        public enum SupportedPersistenceType
        {
            /// <summary>
            /// Unknown uses -2, the same value as the unknown members of the PDL enums.
            /// </summary>
            Unknown = -2,
            ReadyToSend = 0x01,
            MarkedToRemove = 0x02,
            INRAM = 0x03,
            Downloaded = 0x04,
            Permanent = 0x05
        }
        /// <summary>
        /// This enum is defines the different type of Storage types.
        /// </summary>
        public enum SupportedStorageType
        {
            OTHER = 0x00,
            RAM = 0x01,
            HDD = 0x02,
            ROM = 0x03,
            FLASH = 0x04,
            VIRTUAL = 0x05,
            UNKNOWN = 0x07
        }
        /// <summary>
        /// A public field, not a property, so changing it raises no change notification.
        /// </summary>
        public eTTFSupportedConversion TTFSupportedConversion = eTTFSupportedConversion.None;

        /// <summary>
        /// Full path of the font file
        /// </summary>
        public string FontName { get; set; }
        /// <summary>
        /// font name used in case of PS.
        /// </summary>
        public string PSFontName { get; set; }
        /// <summary>
        /// Copy right
        /// </summary>
        public string CopyRight { get; set; }

        /// <summary>
        /// identity variable for differentiating the fonts
        /// </summary>
        public int FontID { get; set; }
        /// <summary>
        /// index variable for identify the font in USB storage
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// Type of the storage which devie supports
        /// </summary>
        public SupportedStorageType StorageType { get; set; }
        /// <summary>
        /// PDL type, which device supports
        /// </summary>
        public SupportedPDLType PDLType { get; set; }
        /// <summary>
        /// PDL sub type of the device
        /// </summary>
        public SupportedPDLSubType PDLSubType { get; set; }
        /// <summary>
        /// The persistancy type of the font
        /// </summary>
        public SupportedPersistenceType PersistenceType { get; set; }
        /// <summary>
        /// PDL type to which font have to be converted
        /// </summary>
        public SupportedPDLType ConvertingPDLType { get; set; }
        /// <summary>
        /// glyph file path of font
        /// </summary>
        public string FontFilePath { get; set; }

        /// <summary>
        /// This function is used to send the notification once the font type is chaged.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied first so the null check and the call see the same handler
            // list even if a handler unsubscribes in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }

        /// <summary>
        /// The PDL type(target type) to which font have to be converted
        /// </summary>
        public SupportedPDLType TargetPDLType
        {
            get
            {
                return ConvertingPDLType;
            }
            set
            {
                // Notifies only on a real change; assigning ConvertingPDLType directly changes the
                // same value without notifying.
                if(ConvertingPDLType != value)
                {
                    ConvertingPDLType = value;
                    OnPropertyChanged("TargetPDLType");
                }
            }
        }
        /// <summary>
        /// This sturcture property wrapper used to send the notification once the font persistance property is changed.
        /// </summary>
        public SupportedPersistenceType FontPersistenceType
        {
            get
            {
                return PersistenceType;
            }
            set
            {
                // Same pattern as TargetPDLType, backed by PersistenceType; setting
                // PersistenceType directly skips the event.
                if(PersistenceType != value)
                {
                    PersistenceType = value;
                    OnPropertyChanged("FontPersistenceType");
                }
            }
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// This class defines the COllection class for FontData class
    /// </summary>
    [Serializable]
    public class FontListData : System.Collections.Generic.List<FontData>
    {
        /// <summary>
        /// Varibale for storing the number of PSFonts 
        /// </summary>
        public int PSFontsCount { set; get; }
        /// <summary>
        /// Variable for storing the number of PCLFonts
        /// </summary>
        public int PCLFontsCount { set; get; }
        /// <summary>
        /// Variable for storing the number of PCLMacroFonts
        /// </summary>
        public int PCLMacroFontsCount { set; get; }
        /// <summary>
        /// Varibale for storing the no. of fonts loaded form the device
        /// </summary>
        public bool IsFontsLoaded { set; get; }
        
        /// <summary>
        /// This overide of the Add function is used to add the font to the collection
        /// </summary>
        /// <param name="item"></param>
        public new void Add(FontData item)
        {
            // Null items, and items whose FontName is empty or only whitespace, are dropped
            // without error. Add is hidden with new, not overridden, so calls through
            // List<FontData>, IList, AddRange or Insert skip this check.
            if(item == null || String.IsNullOrEmpty(item.FontName) || (item.FontName.Trim().Length == 0))
            {
                return;
            }
            // The count properties are kept by callers; adding an item does not change them.
            base.Add(item);
        }

        /// <summary>
        /// This finction is used to get the font data using font Index
        /// </summary>
        public FontData GetFontDataByFontIndex(int index)
        {
            // Never returns null: when nothing matches, the result is a new FontData with default
            // values, including Index 0.
            FontData fontData = new FontData();
            foreach(FontData fd in this)
            {
                if(fd != null)
                {
                    if(fd.Index == index)
                    {
                        fontData = fd;
                        // The first font with the index wins; later fonts with the same index are
                        // never returned.
                        break;
                    }
                }
            }
            return fontData;
        }
    }
}
