using System.Windows.Controls;
using FMU.ViewModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl that lists the chosen font files before they are added.
    /// </summary>
    public partial class AddFontsSelectionUserControl : UserControl, IView
    {
        private AddFontsSelectionVM _viewModel;

        public AddFontsSelectionUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _viewModel = viewModel as AddFontsSelectionVM;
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
