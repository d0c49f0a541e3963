using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the font options screen: the language a font is sent as and its PCL font ID.
    /// OnOK and OnCancel serve fonts being added, pOnOK and pOnCancel a font in the printer list.
    /// </summary>
    public class EditFontOptionsVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public EditFontOptionsVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        public FontData.SupportedPDLType TargetPDL { get; set; }

        public FontData.SupportedPDLType FontPDL { get; set; }

        public TrueTypeFontUtility.eSUPPORTEDFONTTYPE TTFSupportedConversion { get; set; }

        public bool IsPSSupported { get; set; }

        public bool IsPCLSupported { get; set; }

        public void OnUpArrowClick()
        {
        }

        public void OnDownArrowClick()
        {
        }

        public void OnOK()
        {
        }

        public void OnCancel()
        {
        }

        public void pOnOK()
        {
        }

        public void pOnCancel()
        {
        }
    }
}
