/*
 * Code-behind for a sending-status view. The constructor stores the services and the view model
 * before building the XAML content; the `as` cast leaves the view model null for any type other
 * than SendingStatusVM. The view always reports itself as expanded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using FMU.ViewModel;

namespace FMU.View
{
    public partial class SendingStatusUserControl : UserControl, IView
    {
        private IViewModelServices _ViewModelService;
        private SendingStatusVM _viewModel;

        public SendingStatusUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            this._ViewModelService = viewModelService;
            this._viewModel = viewModel as SendingStatusVM;
            this.InitializeComponent();
        }

		public Boolean IsExpandedView()
		{
			return true;
		}

		public void ResetViewSize()
		{
            // When the ShrinkScrollViewer storyboard resource exists, it animates the shrink;
            // otherwise the scroll viewer's height is cut by 55 directly.
            Storyboard storyboard = this.Resources["ShrinkScrollViewer"] as Storyboard;
            if (storyboard != null)
            {
                storyboard.Begin();
            }
            else
            {
                this.ItemsScrollViewer.Height -= 55;
            }
		}
    }
}
