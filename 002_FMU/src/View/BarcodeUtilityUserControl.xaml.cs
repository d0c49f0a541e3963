using System.Windows.Controls;
using FMU.ViewModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl of the barcode utility.
    /// </summary>
    public partial class BarcodeUtilityUserControl : UserControl, IView
    {
        private IntelligentBarcodeUtilityVM _viewModel;

        public BarcodeUtilityUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _viewModel = viewModel as IntelligentBarcodeUtilityVM;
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
