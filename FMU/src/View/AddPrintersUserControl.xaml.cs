using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FMU.ViewModel;
using FMUDataModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl that finds printers on the network and adds them to the printer list.
    /// </summary>
    public partial class AddPrintersUserControl : UserControl, IView
    {
        private AddPrintersVM _viewModel;

        /// <summary>
        /// The search starts as the screen opens; the printers it finds fill the bound list.
        /// </summary>
        public AddPrintersUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _viewModel = viewModel as AddPrintersVM;
            InitializeComponent();
            // The screen's own buttons stop the search before they leave; any other way out
            // (such as Install) removes the screen, which stops it here.
            Unloaded += AddPrintersUserControl_Unloaded;
            _viewModel.StartDiscovery();
        }

        private void AddPrintersUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.StopDiscovery();
        }

        /// <summary>
        /// Asking the address blocks until the printer answers or the wait runs out; a printer
        /// found there is chosen at once, unless it is in the list already.
        /// </summary>
        private void AddByIP_Click(object sender, RoutedEventArgs e)
        {
            PrinterData printer;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                printer = _viewModel.OnAddPrinterByIP(IPAddressTextBox.Text);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
            if (printer != null && printer.SavedState != PrinterData.UserSavedState.Saved && !DiscoveredPrintersList.SelectedItems.Contains(printer))
            {
                DiscoveredPrintersList.SelectedItems.Add(printer);
                DiscoveredPrintersList.ScrollIntoView(printer);
            }
        }

        private void AdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OnAdvancedSearch();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OnOK(DiscoveredPrintersList.SelectedItems);
        }

        public bool IsExpandedView()
        {
            return false;
        }

        public void ResetViewSize()
        {
        }
    }
}
