using FMU.ViewModel;
using FMU.ViewModel.Data;
using FMUDataModel;
using FMUSnmpUtil;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Runtime.CompilerServices;

namespace FMU.ViewModel
{
    /// <summary>
    /// View Model that shows download status of the fonts to be sent to printer.
    /// </summary>
    class ExportsendingStatusVM : IViewModel
    {
        /// <summary>
        /// Holds the same collection instance as the data manager's _fontsToSend, so sends queued
        /// there show up in this view without copying.
        /// </summary>
        private ObservableCollection<SendingItem> ItemsToSend;
        public ExportsendingStatusVM(IViewModelServices viewModelServices)
        {
            // Bound by reference, not copied, so later additions to the shared list reach the
            // view.
            ItemsToSend = viewModelServices.GetPrinterDataManager()._fontsToSend;

        }
        public ObservableCollection<SendingItem> FontItems
        {
            get { return ItemsToSend; }
            set
            {
                ItemsToSend = value;
            }
        }
    }
}
