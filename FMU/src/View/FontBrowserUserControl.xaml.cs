/*
 * Code-behind for a font file browser that lists folders and fonts from the view model, keeps a
 * clickable breadcrumb of the current path and toggles a search box. Navigation by double-click,
 * breadcrumb button, back, forward or OK on a folder first goes through the view model. It then
 * calls RefreshDirButton, which rebuilds the breadcrumb from the view model's DirectoryInfo.
 * Selection changes decide whether OK is enabled, and OK on font items hands the view model a list
 * of only the selected fonts. Search mode hides the breadcrumb and disables navigation until it is
 * toggled off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using FMU.ViewModel;
using FMUController;
using FMUDataModel;
using System.Globalization;

namespace FMU.View
{
    /// <summary>
    /// UserControl that displays a type of the folder or the fonts
    /// </summary>
    public partial class FontBrowserUserControl : UserControl, IView
    {

        private IViewModelServices _ViewModelService;
        private FontBrowserVM _viewModel;
        public FontBrowserUserControl(IViewModelServices viewModelService, IViewModel viewModel)
        {
            _ViewModelService = viewModelService;
            _viewModel = viewModel as FontBrowserVM;
            // Controls exist only after InitializeComponent, and RefreshDirButton below also needs
            // the view model assigned on the line above.
            InitializeComponent();
            // In right-to-left cultures these three elements are set back to left-to-right, so
            // path segments and typed search text keep their left-to-right order.
            if (System.Globalization.CultureInfo.CurrentCulture.TextInfo.IsRightToLeft)
            {
                NavigationPanel.FlowDirection = FlowDirection.LeftToRight;
                SearchTextBox.FlowDirection = FlowDirection.LeftToRight;
                DirPath.FlowDirection = FlowDirection.LeftToRight;
            }
            OkButton.IsEnabled = false;
            RefreshDirButton();
            AddFontsListBox.MouseDoubleClick += DirectoryItemDouble_Click;
        }

        private void DirectoryItemDouble_Click(object sender, MouseButtonEventArgs e)
        {

            // Only a single selection reacts to a double-click. A folder is opened, closing an
            // open search first, while a font only redraws the breadcrumb.
            if (this.AddFontsListBox.SelectedItems.Count == 1)
            {
                FontFilesData item = this.AddFontsListBox.SelectedItem as FontFilesData;
                if (item.Type == FontFilesData.eFileType.FOLDER)
                {
                    if (this.SearchTextBox.IsEnabled)
                    {
                        SearchBtn_Click(sender, null);
                    }
                    _viewModel.OpenDirectory(item.FileFullPath);
                }
                RefreshDirButton();
            }
        }

        private void SearchTextBox_Search(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Enter redraws the breadcrumb and toggles search mode through SearchBtn_Click,
                // which closes it while it is open. Every key event, Enter or not, then passes the
                // current text to the view model.
                if (e.Key == System.Windows.Input.Key.Return ||
                    e.Key == System.Windows.Input.Key.Enter)
                {
                    this.RefreshDirButton();
                    SearchBtn_Click(sender, null);
                }
                this._viewModel.OnSearchBoxEnterClick(this.SearchTextBox.Text);
            }
            catch (Exception ex)
            {
                Logger.Log("FontBrowserUC: Error Occured in processing SearchTextBox input data-" + ex.Message, Logger.Severity.Error, true);
            }
        }
        #region UI_Events

        public void Cancel_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnCancel();
        }

        public void OK_Click(Object sender, RoutedEventArgs e)
        {
            FontFilesData FontFileSelectedItem = this.AddFontsListBox.SelectedItem as FontFilesData;
            // When the primary selected item is a folder, OK opens that folder instead of adding
            // fonts. BrowseItemSelectionChanged enables OK with a folder selected only when that
            // folder is the sole selection.
            if (FontFileSelectedItem.Type == FontFilesData.eFileType.FOLDER)
            {
                _viewModel.OpenDirectory(FontFileSelectedItem.FileFullPath);
                if (this.SearchTextBox.IsEnabled)
                    SearchBtn_Click(sender, null);
                RefreshDirButton();
                return;
            }

            FontFilesList DirFontlist = new FontFilesList();
            foreach (FontFilesData item in AddFontsListBox.SelectedItems)
            {
                // On low-end devices, EditFontButton is cleared on every selected item before
                // folders are filtered out.
                if(_ViewModelService.GetPrinterDataManager().GetSelectedPrinterItem().isLowEndDevice())
                {
                    item.EditFontButton = false;
                }
                if (item.Type == FontFilesData.eFileType.FONT)
                {
                    DirFontlist.Add(item);
                }
            }
                // The list holds only FONT items and is passed by reference, so the view model can
                // replace it.
                _viewModel.OnOK(ref DirFontlist);
        }

        public void RefreshDirButton()
        {
            try
            {
                this.DirPath.Children.Clear();
                String BtnString = String.Empty;
                String DirectoryPath = this._viewModel.DirectoryInfo;

                // A trailing backslash is trimmed first, so Split does not yield an empty last
                // segment that would become an extra button.
                if (DirectoryPath.EndsWith("\\"))
                {
                    DirectoryPath = this._viewModel.DirectoryInfo.Remove(this._viewModel.DirectoryInfo.Length - 1);
                }
                // For example, DirectoryInfo C:\Fonts\ becomes C:\Fonts and splits into C: and
                // Fonts. That gives buttons labelled C:\ and Fonts\, whose tags are C:\ and
                // C:\Fonts\.
                String[] PathArray = DirectoryPath.Split(new char[] { '\\' });

                foreach (String SubDirectory in PathArray)
                {
                    Style PathButtonStyle = Application.Current.FindResource("PrinterListButtonStyle") as Style;
                    Button DirBtn = new Button();
                    DirBtn.Style = PathButtonStyle;
                    DirBtn.Content = SubDirectory + "\\";
                    DirBtn.FontSize = 14;
                    // The tag collects every segment so far, so each button holds the full path up
                    // to its own folder for DirBtn_Click to open.
                    BtnString = BtnString + SubDirectory + "\\";  //ID 51264. %OpenFolder% was getting appended while console copying.This is the root cause which handled the issue
                    DirBtn.Tag = BtnString;
                    DirBtn.Height = 20;
                    DirBtn.BorderThickness = new Thickness(0);
                    this.DirPath.Children.Add(DirBtn);
                    DirBtn.Click += this.DirBtn_Click;
                }
            }
            catch (Exception ex)
            {
                Logger.Log("FontBrowserUC: Error Occured in Directory button creation-" + ex.Message, Logger.Severity.Error, true);
            }
        }

        private void DirBtn_Click(Object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag is the cumulative path built in RefreshDirButton.
            _viewModel.OpenDirectory((sender as Button).Tag.ToString());
            RefreshDirButton();
        }

        public void PrevBtn_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnBackClick();
            RefreshDirButton();
        }

        public void NxtBtn_Click(Object sender, RoutedEventArgs e)
        {
            _viewModel.OnForwardClick();
            RefreshDirButton();
        }

        public void BrowseItemSelectionChanged(Object sender, RoutedEventArgs e)
        {

            // OK is enabled for one selected item of any type, since OK on a single folder opens
            // it. With several items it is enabled only when none of them is a folder.
            if (this.AddFontsListBox.SelectedItems.Count == 0)
            {
                OkButton.IsEnabled = false;
            }
            else if (this.AddFontsListBox.SelectedItems.Count > 1)
            {
                foreach (FontFilesData item in AddFontsListBox.SelectedItems)
                {
                    if (item.Type == FontFilesData.eFileType.FOLDER)
                    {
                        OkButton.IsEnabled = false;
                        return;
                    }
                }
                OkButton.IsEnabled = true;
            }
            else
            {
                OkButton.IsEnabled = true;
            }
        }

        public void SearchBtn_Click(Object sender, RoutedEventArgs e)
        {
            // The search box's IsEnabled doubles as the search-mode flag. The storyboards are
            // optional resources, and the enable, visibility and navigation changes still happen
            // when they are missing.
            if (this.SearchTextBox.IsEnabled == true)
            {
                Storyboard CloseStoryBoard = this.Resources["CloseSearchStoryboard"] as Storyboard;
                if (CloseStoryBoard != null)
                {
                    CloseStoryBoard.Begin(this);
                }
                this.SearchTextBox.IsEnabled = false;
                this.DirPath.Visibility = Visibility.Visible;
                this.NavigationPanel.IsEnabled = true;

            }
            else
            {
                Storyboard OpenStoryBoard = this.Resources["OpenSearchStoryboard"] as Storyboard;
                if (OpenStoryBoard != null)
                {
                    OpenStoryBoard.Begin(this);
                }
                this.SearchTextBox.IsEnabled = true;
                this.SearchTextBox.Focus();
                this.SearchTextBox.SelectAll();
                // While searching, the breadcrumb is collapsed and back and forward navigation is
                // disabled, and the box is focused with its text selected for retyping.
                this.DirPath.Visibility = Visibility.Collapsed;
                this.NavigationPanel.IsEnabled = false;
            }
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
