using System.Windows.Controls;
using FMU.ViewModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl that finds printers on the network and adds them to the printer list.
    /// </summary>
    public partial class AddPrintersUserControl : UserControl, IView
    {
        private AddPrintersVM _viewModel;

        public AddPrintersUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _viewModel = viewModel as AddPrintersVM;
            InitializeComponent();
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
