using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FMU.ViewModel;
using FMUDataModel;

namespace FMU.View
{
    /// <summary>
    /// UserControl that alerts the user about PJL file access and offers to open the printer's web page
    /// </summary>
    public partial class PJLFileAccessAlertUserControl : UserControl, IView
    {
        private PJLFileAccessAlertVM _viewModel;
        
        public PJLFileAccessAlertUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            // Cast with "as"; both link and close handlers rely on this being a
            // PJLFileAccessAlertVM.
            _viewModel = viewModel as PJLFileAccessAlertVM;
            InitializeComponent();
        }

        

        #region UI Events

        /// <summary>
        /// Not set or read anywhere in this class; the web page is opened through the view model
        /// instead.
        /// </summary>
        public string PrinterURI { get; set; }
        
       
        private void Close_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnClose();
        }

        /// <summary>
        /// The "Web page" hyperlink sits between the two description texts and asks the view model
        /// to open the printer's web page.
        /// </summary>
        private void Webpage_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OpenWebUI();
        }
        #endregion

        #region IView Implementation
        /// <summary>
        /// Returns whether the view is expanded horizontally, needed for page transition animation
        /// </summary>
        /// <returns>whether the view is expanded horizontally</returns>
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
