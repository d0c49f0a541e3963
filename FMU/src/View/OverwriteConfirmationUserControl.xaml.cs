using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FMU.ViewModel;
using FMUController;

namespace FMU.View
{
    /// <summary>
    /// UserControl that asks the user to confirm or cancel overwriting existing data.
    /// </summary>
    public partial class OverwriteConfirmationUserControl : UserControl, IView
    {
        private OverwriteConfirmationVM _viewModel;
        public OverwriteConfirmationUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            // Cast with "as"; the OK and Cancel handlers throw if this is not an
            // OverwriteConfirmationVM.
            _viewModel = viewModel as OverwriteConfirmationVM;
            InitializeComponent();
        }
        #region UI Events
        /// <summary>
        /// The decision itself is left to the view model; this view only forwards the two button
        /// clicks.
        /// </summary>
        public void Cancel_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();
        }

        public void OK_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnOK();
        }
        #endregion
        #region IView
        public bool IsExpandedView()
        {
            return false;
        }
        #endregion
        /// <summary>
        /// Resets the site to default site
        /// </summary>
        public void ResetViewSize()
        {
        }
    }
}
