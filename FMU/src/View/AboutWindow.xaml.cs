/*
 * About dialog owned by the application's main window. It focuses its title when loaded, hides
 * instead of closing on a left click, and removes its icon once the native window exists.
 */
using FMU.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FMUDataModel;
using System.Windows.Interop;

namespace FMU.View
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window, IView
    {
        public AboutWindow()
        {
            InitializeComponent();
            Owner = Application.Current.MainWindow;
            this.Loaded += AboutWindow_Loaded;

        }

        void AboutWindow_Loaded(object sender, RoutedEventArgs e)
        {
            AboutTitle.Focus();
        }

        #region Implementation of IView interface

        public bool IsExpandedView()
        {
            // regular size window
            return false;
        }

        public void ResetViewSize()
        {
           
        }
        #endregion

        /// <summary>
        /// Hide keeps the window object alive, so the same instance can be shown again.
        /// </summary>
        private void Window_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Hide();
        }

        /// <summary>
        /// The icon is removed here because the window's native source first exists at this point.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {

           IconHelper.RemoveIcon(this);
    
        }
    }
}
