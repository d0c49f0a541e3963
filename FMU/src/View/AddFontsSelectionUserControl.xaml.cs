using System;
using System.Windows;
using System.Windows.Controls;
using FMU.ViewModel;
using FMUDataModel;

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

        /// <summary>
        /// Each font's edit button carries the font as its data context.
        /// </summary>
        public void EditFont_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnEditFont((sender as Button).DataContext as FontData);
        }

        public void Cancel_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();
        }

        public void OK_Click(Object sender, RoutedEventArgs e)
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
