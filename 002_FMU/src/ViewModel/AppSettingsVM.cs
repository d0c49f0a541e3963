namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the application settings screen.
    /// </summary>
    public class AppSettingsVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public AppSettingsVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }
    }
}
