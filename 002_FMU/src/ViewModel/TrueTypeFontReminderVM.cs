namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the reminder shown after a send about the fonts sent to printer memory.
    /// </summary>
    public class TrueTypeFontReminderVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public TrueTypeFontReminderVM(IViewModelServices viewModelServices)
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
