namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the barcode utility screen: install, remove and test print on the selected printer.
    /// </summary>
    public class IntelligentBarcodeUtilityVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public IntelligentBarcodeUtilityVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }
    }
}
