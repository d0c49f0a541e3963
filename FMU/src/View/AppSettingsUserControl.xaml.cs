/*
 * Hosts the application settings screen. It keeps the view model it was built with and passes the
 * Cancel and OK clicks to it: Cancel goes back without writing anything, while OK saves the
 * telemetry choice first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FMU.ViewModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl of the application settings: the telemetry choice, saved with OK.
    /// </summary>
    public partial class AppSettingsUserControl : UserControl, IView
    {
        private AppSettingsVM _viewModel;

        public AppSettingsUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            // The view model arrives as IViewModel and is taken as AppSettingsVM, and both click
            // handlers call through this field.
            _viewModel = viewModel as AppSettingsVM;
            InitializeComponent();
        }

        #region UI Events
        private void Cancel_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();
        }

        private void OK_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnOK();
        }
        #endregion

        public bool IsExpandedView()
        {
            return false;
        }

        public void ResetViewSize()
        {
        }
    }
}
