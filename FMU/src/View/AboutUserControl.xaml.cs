/*
 * Code-behind for an about view that gives its title keyboard focus once loaded, and through IView
 * always reports itself as not expanded.
 */
using System.Windows;
using System.Windows.Controls;

namespace FMU.View
{
    public partial class AboutUserControl : UserControl, IView
    {
        public AboutUserControl()
        {
            InitializeComponent();
            // Focus is set on Loaded, not in the constructor, because the element must be in the
            // visual tree before it can take keyboard focus.
            Loaded += AboutUserControl_Loaded;
        }

        private void AboutUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // set the keyboard focus to the title
            Title.Focus();
        }

        #region IView interface members
        public bool IsExpandedView()
        {
            return false;
        }
        /// <summary>
        /// Left empty, so calling it leaves the control unchanged.
        /// </summary>
        public void ResetViewSize()
        {
        }
        #endregion
    }
}
