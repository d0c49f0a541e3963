using System.ComponentModel;
using System.Linq;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the font options screen: the language a font is sent as and its PCL font ID.
    /// OnOK and OnCancel serve fonts being added, pOnOK and pOnCancel a font in the printer list.
    /// </summary>
    public class EditFontOptionsVM : IViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The highest PCL font ID.
        /// </summary>
        private const int MaxPCLFontID = 32767;

        private IViewModelServices _viewModelServices;
        private PrinterDataManager _printerDataManager;
        private FontData _font;
        private int _fontID;
        private Statemanager.FMUState _returnState;

        /// <summary>
        /// Edits the font being added that the printer data manager names, or else the printer
        /// list's font.
        /// </summary>
        public EditFontOptionsVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            _printerDataManager = viewModelServices.GetPrinterDataManager();
            IsPrinterFont = _printerDataManager._editFontToAdd == null;
            _font = IsPrinterFont ? _printerDataManager._selectedFontitem : _printerDataManager._editFontToAdd;
            TargetPDL = _font.TargetPDLType;
            FontPDL = _font.PDLType;
            TTFSupportedConversion = (TrueTypeFontUtility.eSUPPORTEDFONTTYPE)_font.TTFSupportedConversion;
            IsPSSupported = _printerDataManager.GetSelectedPrinterItem().PSSupport;
            IsPCLSupported = _printerDataManager.GetSelectedPrinterItem().PCLSupport;
            _fontID = _font.FontID;
        }

        /// <summary>
        /// True for a font of the printer list, which the p-prefixed buttons serve.
        /// </summary>
        public bool IsPrinterFont { get; private set; }

        public FontData.SupportedPDLType TargetPDL { get; set; }

        public FontData.SupportedPDLType FontPDL { get; set; }

        public TrueTypeFontUtility.eSUPPORTEDFONTTYPE TTFSupportedConversion { get; set; }

        public bool IsPSSupported { get; set; }

        public bool IsPCLSupported { get; set; }

        /// <summary>
        /// The PCL font ID the font is sent with.
        /// </summary>
        public int FontID
        {
            get { return _fontID; }
            set
            {
                if (_fontID != value)
                {
                    _fontID = value;
                    OnPropertyChanged("FontID");
                }
            }
        }

        public void OnUpArrowClick()
        {
            if (FontID < MaxPCLFontID)
            {
                FontID++;
            }
        }

        public void OnDownArrowClick()
        {
            if (FontID > 0)
            {
                FontID--;
            }
        }

        public void OnOK()
        {
            KeepOrConfirmOptions(Statemanager.FMUState.ADD_FONTS_SELECTION);
        }

        public void OnCancel()
        {
            _printerDataManager._editFontToAdd = null;
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADD_FONTS_SELECTION);
        }

        public void pOnOK()
        {
            KeepOrConfirmOptions(Statemanager.FMUState.PRINTER_SELECTION);
        }

        public void pOnCancel()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
        }

        /// <summary>
        /// The font takes the options and the screen it came from comes back; the overwrite
        /// confirmation calls this once the user keeps a PCL font ID used on the printer.
        /// </summary>
        public void KeepOptions()
        {
            _font.TargetPDLType = TargetPDL;
            _font.FontID = FontID;
            _printerDataManager._editFontToAdd = null;
            _viewModelServices.GetStateManager().GoToState(_returnState);
        }

        /// <summary>
        /// A PCL font ID that a font on the printer already has (one not waiting to be sent) is
        /// kept only after the overwrite confirmation. The ID counts where the screen shows it:
        /// the font goes as PCL and the printer takes PCL.
        /// </summary>
        private void KeepOrConfirmOptions(Statemanager.FMUState returnState)
        {
            _returnState = returnState;
            bool bUsesPCLFontID = TargetPDL != FontData.SupportedPDLType.PS && IsPCLSupported
                && (TTFSupportedConversion & TrueTypeFontUtility.eSUPPORTEDFONTTYPE.eFONT_PCL) == TrueTypeFontUtility.eSUPPORTEDFONTTYPE.eFONT_PCL;
            if (bUsesPCLFontID && _printerDataManager.GetSelectedPrinterItem().FontList.Any(font => font != _font
                && font.PersistenceType != FontData.SupportedPersistenceType.ReadyToSend && font.FontID == FontID))
            {
                _printerDataManager._fontOptionsToConfirm = this;
                _printerDataManager._overwriteConfirmation = EnumCollection.OverwriteConfirmation.PCL_FONT_ID;
                _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.OVERWRITE_CONFIRMATION);
                return;
            }
            KeepOptions();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
