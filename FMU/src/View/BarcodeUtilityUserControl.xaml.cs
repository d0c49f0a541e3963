/*
 * Hosts the barcode utility screen. It holds the view model it was built with and passes the
 * Install, Remove, Test print and Close clicks straight to it, with no logic of its own.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FMU.ViewModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl of the barcode utility: the installed state on the selected printer, and
    /// install, remove and test print.
    /// </summary>
    public partial class BarcodeUtilityUserControl : UserControl, IView
    {
        private IntelligentBarcodeUtilityVM _viewModel;

        public BarcodeUtilityUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            // The view model arrives as IViewModel and is taken as IntelligentBarcodeUtilityVM,
            // and every click handler below calls through this field.
            _viewModel = viewModel as IntelligentBarcodeUtilityVM;
            InitializeComponent();
        }

        #region UI Events
        private void Install_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnInstall();
        }

        private void Remove_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnRemove();
        }

        private void TestPrint_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnTestPrint();
        }

        private void Close_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnClose();
        }
        #endregion

        /// <summary>
        /// The screen keeps its normal width, so page transitions treat it as not expanded and
        /// ResetViewSize has nothing to undo.
        /// </summary>
        public bool IsExpandedView()
        {
            return false;
        }

        public void ResetViewSize()
        {
        }
    }
}
