namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the advanced search: the subnet mask and gateway the add-printers screen searches.
    /// </summary>
    public class AdvancedSearchVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public AdvancedSearchVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }
    }
}
