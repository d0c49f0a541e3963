namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the screen that lists the font files chosen in the font browser before they are added.
    /// </summary>
    public class AddFontsSelectionVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public AddFontsSelectionVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }
    }
}
