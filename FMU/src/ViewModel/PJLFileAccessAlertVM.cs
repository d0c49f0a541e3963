using System.Diagnostics;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the alert shown when the selected printer refuses PJL file access, so fonts
    /// can't be added or removed until it is turned on in the printer's web page.
    /// </summary>
    public class PJLFileAccessAlertVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public PJLFileAccessAlertVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        /// <summary>
        /// Goes back to the printer list, the screen the alert is opened from. The state manager's
        /// previous state is not used: opening About from the alert would make it the alert itself.
        /// </summary>
        public void OnClose()
        {
            _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.PRINTER_SELECTION);
        }

        /// <summary>
        /// Opens the selected printer's web page in the default browser.
        /// </summary>
        public void OpenWebUI()
        {
            Process.Start("http://" + _viewModelServices.GetPrinterDataManager().GetSelectedPrinterItem().IPAddress);
        }
    }
}
