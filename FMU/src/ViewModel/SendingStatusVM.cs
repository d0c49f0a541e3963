using System.Collections.ObjectModel;
using FMU.ViewModel.Data;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the sending status screen: the fonts of the current send and their states.
    /// </summary>
    public class SendingStatusVM : IViewModel
    {
        private IViewModelServices _viewModelServices;

        public SendingStatusVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
        }

        /// <summary>
        /// The printer data manager's send queue itself, so the worker's state changes show here.
        /// </summary>
        public ObservableCollection<SendingItem> FontItems
        {
            get { return _viewModelServices.GetPrinterDataManager()._fontsToSend; }
        }
    }
}
