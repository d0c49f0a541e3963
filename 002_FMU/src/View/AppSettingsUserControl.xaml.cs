using System.Windows.Controls;
using FMU.ViewModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl of the application settings.
    /// </summary>
    public partial class AppSettingsUserControl : UserControl, IView
    {
        private AppSettingsVM _viewModel;

        public AppSettingsUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _viewModel = viewModel as AppSettingsVM;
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
