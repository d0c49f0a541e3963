namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the add-printers screen: discovery on the local network, or a search of the
    /// given subnet, and adding printers to the saved list.
    /// </summary>
    public class AddPrintersVM : IViewModel
    {
        private IViewModelServices _viewModelServices;
        private string _subnetMask;
        private string _gateway;

        public AddPrintersVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        /// <summary>
        /// Searches the hosts of gateway AND subnetMask, in the order FMURoot.DiscoverDevice takes
        /// them.
        /// </summary>
        public AddPrintersVM(IViewModelServices viewModelServices, string subnetMask, string gateway)
            : this(viewModelServices)
        {
            _subnetMask = subnetMask;
            _gateway = gateway;
        }
    }
}
