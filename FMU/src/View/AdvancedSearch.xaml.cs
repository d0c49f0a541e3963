using System.Windows;
using System.Windows.Controls;
using FMU.ViewModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl that takes the subnet mask and gateway of a network search.
    /// </summary>
    public partial class AdvancedSearch : UserControl, IView
    {
        private AdvancedSearchVM _viewModel;

        public AdvancedSearch(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _viewModel = viewModel as AdvancedSearchVM;
            InitializeComponent();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();
        }

        /// <summary>
        /// The entries reach the view model through their bindings.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.OnOK();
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
