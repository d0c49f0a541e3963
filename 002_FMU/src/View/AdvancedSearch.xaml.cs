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

        public bool IsExpandedView()
        {
            return false;
        }

        public void ResetViewSize()
        {
        }
    }
}
