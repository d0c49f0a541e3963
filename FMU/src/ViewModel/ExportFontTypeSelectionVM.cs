namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the screen that chooses which font types are exported.
    /// </summary>
    public class ExportFontTypeSelectionVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public ExportFontTypeSelectionVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }
    }
}
