using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FMU.ViewModel;
using FMUController;

namespace FMU.View
{
    /// <summary>
    /// UserControl that displays the status of progress and logs the errors if any while pushing the fonts to the target 
    /// printer. Also gives an option to retry if getting failed, either completely or failed individual fonts
    /// </summary>
    public partial class ExportSendingStatusUserControl : UserControl, IView
    {
        private IViewModelServices _ViewModelService;
        private SendingStatusVM _viewModel;
        /// <summary>
        /// The view model is cast with "as", so it is null when it is not a SendingStatusVM.
        /// </summary>
        public ExportSendingStatusUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _ViewModelService = viewModelService;
            _viewModel = viewModel as SendingStatusVM;
            InitializeComponent();
        }

        #region IView Implementation
        /// <summary>
        /// Returns whether the view is expanded horizontally, needed for page transition animation
        /// </summary>
        /// <returns>whether the view is expanded horizontally</returns>
        public bool IsExpandedView()
        {
            // This view reports as expanded, so the page transition animation treats it
            // differently from the other views, which return false.
            return true;
        }
        #endregion

        /// <summary>
        /// Resets the site to default site
        /// </summary>
        public void ResetViewSize()
        {
            // Shrinks the item list with the storyboard when the resources define it; otherwise
            // the height is reduced by 55 directly. Height must already hold a number, since an
            // unset NaN height stays NaN.
            Storyboard sb = this.Resources["ShrinkScrollViewer"] as Storyboard;
            if (sb != null)
            {
                sb.Begin();
            }
            else
            {
                ItemsScrollViewer.Height = ItemsScrollViewer.Height - 55;
            }
        }
    }
}
