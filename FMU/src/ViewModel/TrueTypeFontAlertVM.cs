using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the alert that asks which language the chosen TrueType fonts are sent as,
    /// where the printer takes them in one language at a time (low-end devices).
    /// </summary>
    public class TrueTypeFontAlertVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        /// <summary>
        /// Whether to be reminded of the other language after sending.
        /// </summary>
        public bool isRemindMe;

        public TrueTypeFontAlertVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            TargetPDL = FontData.SupportedPDLType.PS;
        }

        public FontData.SupportedPDLType TargetPDL { get; set; }

        /// <summary>
        /// The chosen fonts that could go as both languages go as the one chosen, and with the
        /// reminder they are kept for the TrueType reminder after they are sent.
        /// </summary>
        public void OnOK()
        {
            PrinterDataManager printerDataManager = _viewModelServices.GetPrinterDataManager();
            foreach (FontData font in printerDataManager._fontsToAdd)
            {
                if (font.TargetPDLType == FontData.SupportedPDLType.PSANDPCL)
                {
                    font.TargetPDLType = TargetPDL;
                    if (isRemindMe)
                    {
                        printerDataManager._remindFontItems.Add(font);
                    }
                }
            }
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADD_FONTS_SELECTION);
        }

        /// <summary>
        /// Back to the font browser to choose again.
        /// </summary>
        public void OnCancel()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.ADD_FONTS);
        }
    }
}
