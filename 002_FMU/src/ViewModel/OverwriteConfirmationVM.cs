namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the screen that asks before something on the printer is overwritten.
    /// </summary>
    public class OverwriteConfirmationVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public OverwriteConfirmationVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        public void OnOK()
        {
        }

        public void OnCancel()
        {
        }
    }
}
