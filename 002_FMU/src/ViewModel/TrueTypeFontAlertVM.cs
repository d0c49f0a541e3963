using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the alert that asks which language a TrueType font is sent as, when the
    /// printer takes only one of them.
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
        }

        public FontData.SupportedPDLType TargetPDL { get; set; }

        public void OnOK()
        {
        }

        public void OnCancel()
        {
        }
    }
}
