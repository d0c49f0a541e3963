/*
 * A WPF control that lists discovered printers and the fonts of the selected one, and drives the
 * buttons that add, save, print and remove fonts. The constructor binds the list to the printer
 * data manager's items and restores the index the manager recorded. Selection changes recompute
 * button states and fill the font list through the view model. When the change is a refresh, a
 * background thread rereads the printer's fonts and then queues UpdateListSelectionChange on the
 * UI thread to restore the buttons. The manager's selected index, refresh flag, selected font item
 * and the root's loading flag are shared between these paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Collections.ObjectModel;

using FMUDataModel;

namespace FMU.View
{
    /// <summary>
    /// Interaction logic for PrinterListUserControl.xaml
    /// </summary>
    public partial class PrinterListUserControl : UserControl, IView, INotifyPropertyChanged
    {
        public ObservableCollection<PrinterData> _filteredPrinterItems = new ObservableCollection<PrinterData>();

        /// <summary>
        /// Taken from the services in the constructor. It supplies the printer items and holds the
        /// selection index and refresh flags that the selection handler reads and writes.
        /// </summary>
        private ViewModel.PrinterDataManager _printerDataManager = null;
        private ViewModel.PrinterSelectionVM _viewModel;
        public ViewModel.IViewModelServices _viewModelServices;

        /// <summary>
        /// Each selection change assigns a new thread here, so these fields hold only the most
        /// recently started thread.
        /// </summary>
        private Thread _backgroundFontsScrollThread;
        private Thread _backgroundPJLFileAccessControlThread;

        /// <summary>
        /// PCLPSFlag defaults to null and is written to the static
        /// PrinterSelectionVM.PCLPSFlagValue only after the list and buttons are set up.
        /// </summary>
        public PrinterListUserControl(ViewModel.IViewModelServices viewModelService,
            ViewModel.PrinterSelectionVM viewModel, string PCLPSFlag = null)
        {
            _viewModel = viewModel;
            _viewModelServices = viewModelService;
            // InitializeComponent creates the named XAML elements, so it must run before
            // DiscoveredPrintersList or any button is touched.
            InitializeComponent();
            _printerDataManager = viewModelService.GetPrinterDataManager();
            this.DiscoveredPrintersList.DataContext = _printerDataManager.GetPrinterItems();
            // Count is never negative, so the index the manager recorded at the last selection
            // change is always written back here.
            if (DiscoveredPrintersList.Items.Count >= 0)
            {
                DiscoveredPrintersList.SelectedIndex = _printerDataManager._selectedPrinterIndex;
            }
            // With no printers, the printer count status is hidden. Otherwise it is shown.
            if (_printerDataManager.GetPrinterItems().Count <= 0)
            {
                this._viewModel.PrintListCountStatus = System.Windows.Visibility.Hidden;
            }
            else
            {
                this._viewModel.PrintListCountStatus = System.Windows.Visibility.Visible;
            }
            // With nothing selected (SelectedIndex -1), this disables and dims all four action
            // buttons.
            updateButtonStatus();
            ViewModel.PrinterSelectionVM.PCLPSFlagValue = PCLPSFlag;
        }

        /// <summary>
        /// This view never reports an expanded state, and ResetViewSize has nothing to resize.
        /// </summary>
        public bool IsExpandedView()
        {
            return false;
        }
        public void ResetViewSize()
        {

        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null handler to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets each button to enabled with opacity 1 or disabled with opacity 0.5 from the
        /// selected printer's capabilities and fonts. It also marks which printer is selected. It
        /// is called from the constructor, on selection change, after a ReadyToSend font is removed
        /// and after a refresh.
        /// </summary>
        public void updateButtonStatus()
        {
            if (this.DiscoveredPrintersList.SelectedIndex == -1)
            {
                this.BarcodeBtn.IsEnabled = this.AddFontsBtn.IsEnabled = this.SaveFontsBtn.IsEnabled = this.PrintFontsBtn.IsEnabled = false;
                this.BarcodeBtn.Opacity = this.AddFontsBtn.Opacity = this.SaveFontsBtn.Opacity = this.PrintFontsBtn.Opacity = 0.5;
                return;
            }
            this.AddFontsBtn.IsEnabled = true;
            this.AddFontsBtn.Opacity = 1;
            // Low-end devices never get the barcode button, whatever storage they report.
            if ((this.DiscoveredPrintersList.SelectedItem as PrinterData).isLowEndDevice())
            {
                this.BarcodeBtn.IsEnabled = false;
                this.BarcodeBtn.Opacity = 0.5;
            }
            else if ((this.DiscoveredPrintersList.SelectedItem as PrinterData).HDDSupport || ((this.DiscoveredPrintersList.SelectedItem as PrinterData).SupportFlashIfNoHDD == 1 &&
                    !(this.DiscoveredPrintersList.SelectedItem as PrinterData).HDDSupport && (this.DiscoveredPrintersList.SelectedItem as PrinterData).FlashSupport))
            {
                // Barcode is enabled when the printer has a hard disk, or when it has no hard
                // disk, has flash and SupportFlashIfNoHDD is 1. For example, HDDSupport false,
                // FlashSupport true and SupportFlashIfNoHDD 0 leaves it disabled.
                this.BarcodeBtn.IsEnabled = true;
                this.BarcodeBtn.Opacity = 1;
            }
            else
            {
                this.BarcodeBtn.IsEnabled = false;
                this.BarcodeBtn.Opacity = 0.5;
            }
            // Printing a font list needs at least one installed font.
            if ((this.DiscoveredPrintersList.SelectedItem as PrinterData).InstalledFontCount > 0)
            {
                this.PrintFontsBtn.IsEnabled = true;
                this.PrintFontsBtn.Opacity = 1;
            }
            else
            {
                this.PrintFontsBtn.IsEnabled = false;
                this.PrintFontsBtn.Opacity = 0.5;
            }
            // Add Fonts stays enabled unless the printer supports neither PS nor PCL.
            if (!(this.DiscoveredPrintersList.SelectedItem as PrinterData).PSSupport && !(this.DiscoveredPrintersList.SelectedItem as PrinterData).PCLSupport)
            {
                this.AddFontsBtn.IsEnabled = false;
                this.AddFontsBtn.Opacity = 0.5;
            }
            // Clearing the flag on every item before setting it on the selection leaves exactly
            // one printer flagged.
            foreach (PrinterData item in this.DiscoveredPrintersList.Items)
            {
                item.IsPrinterSelected = false;
            }
            (this.DiscoveredPrintersList.SelectedItem as PrinterData).IsPrinterSelected = true;

            // Save Fonts is enabled only when the list holds at least one ReadyToSend font and no
            // ReadyToSend font is one the export cannot write (a print job or a PS form). The break
            // makes one such font win over earlier ReadyToSend fonts, so [outline, EXP] gives
            // false. An empty list also gives false.
            bool canSaveFonts = false;
            foreach (FontData item in (this.DiscoveredPrintersList.SelectedItem as PrinterData).FontList)
            {
                if (item.PersistenceType == FontData.SupportedPersistenceType.ReadyToSend)
                {
                    if (item.PDLType == FontData.SupportedPDLType.EXP
                        || item.PDLType == FontData.SupportedPDLType.PSForm)
                    {
                        canSaveFonts = false;
                        break;
                    }
                }
                // Fonts that are not ReadyToSend leave the result unchanged, so [Permanent,
                // outline ReadyToSend] gives true.
                if (item.PersistenceType == FontData.SupportedPersistenceType.ReadyToSend)
                    canSaveFonts = true;
            }
            this.SaveFontsBtn.Opacity = canSaveFonts ? 1.0 : 0.5;
            this.SaveFontsBtn.IsEnabled = canSaveFonts;
        }

        /// <summary>
        /// This and the click handlers below log the action, forward it to the view model or state
        /// manager, and log any exception as Critical instead of letting it reach the dispatcher.
        /// </summary>
        public void AddPrinter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FMUDataModel.Logger.Log("PrinterListUC: Add Printers Clicked, Printer Discovery about to start", FMUDataModel.Logger.Severity.Info, true);
                _viewModel.OnAddPrinter_Click();
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Error occured in discovering printers-" + ex.Message, FMUDataModel.Logger.Severity.Critical, true);
            }
        }

        public void Barcode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FMUDataModel.Logger.Log("PrinterListUC: Barcode Pro settings clicked", FMUDataModel.Logger.Severity.Info, true);
                _viewModel.OnBarcodeUtility_Click();
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Error occured Barcode operation-" + ex.Message, FMUDataModel.Logger.Severity.Critical, true);

            }
        }

        public void App_Settings_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FMUDataModel.Logger.Log("PrinterListUC: App settings clicked", FMUDataModel.Logger.Severity.Info, true);
                _viewModel.OnAppSettings_Click();
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Error occured App settings operation-" + ex.Message, FMUDataModel.Logger.Severity.Critical, true);

            }
        }

        public void AddFonts_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FMUDataModel.Logger.Log("PrinterListUC: Add New Fonts Clicked", FMUDataModel.Logger.Severity.Info, true);
                // If the background check set PJLFileAccessAlertRequired on the selected printer,
                // the alert state is entered instead of ADD_FONTS.
                ViewModel.Statemanager.FMUState state = (this.DiscoveredPrintersList.SelectedItem as PrinterData).PJLFileAccessAlertRequired ? ViewModel.Statemanager.FMUState.PJLACCESSCONTROL_ALERT : ViewModel.Statemanager.FMUState.ADD_FONTS;
                _viewModelServices.GetStateManager().GoToState(state, null);
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Error occured in Add new fonts operation-" + ex.Message, FMUDataModel.Logger.Severity.Critical, true);
            }
        }

        public void SaveFonts_Click(object sender, RoutedEventArgs e)
        {
            // Goes straight to the export state. updateButtonStatus enables this button only when
            // the selected printer's fonts can be saved.
            _viewModelServices.GetStateManager().GoToState(ViewModel.Statemanager.FMUState.EXPORTFONT, null);
        }

        public void PrintFontsList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FMUDataModel.Logger.Log("PrinterListUC:Print Fonts List operation initiated", FMUDataModel.Logger.Severity.Info, true);
                // One report is printed for each selected item that is a PrinterData. Other items
                // are skipped by the null check. The font list is fetched with false here, while
                // the background refresh passes true.
                IPrintReport _reportUtil = new PrintReportUtility();
                string _obrefenCopyRight = string.Format(TextResources.TextResources.IDS_OBREFEN_COPYRIGHT, 2008);
                string _reportHeader = TextResources.TextResources.IDS_FMU_PRINTER_FONT_LIST;
                foreach (Object item in DiscoveredPrintersList.SelectedItems)
                {
                    PrinterData pData = item as PrinterData;
                    if (pData != null)
                    {
                        FontListData fData = _printerDataManager._fmuRoot.GetFontList(pData.IPAddress, false);
                        _reportUtil.Print(fData, pData.IPAddress, _reportHeader, _obrefenCopyRight);
                    }
                }
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Error occured in Printing Printer fonts" + ex.Message, FMUDataModel.Logger.Severity.Critical, true);
            }
        }

        public void EditBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A button in a row doesn't select its row, so the row is taken from the button.
                FontListBox.SelectedItem = ((FrameworkElement)sender).DataContext;
                // The row index in FontListBox is used to index the view model's FontList, so both
                // lists must hold the same fonts in the same order.
                int _index = FontListBox.SelectedIndex;
                FontData fd = _viewModel.FontList.ElementAt(_index);
                _viewModel.OnEditFont(fd);
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Error occured in Edit fonts" + ex.Message, FMUDataModel.Logger.Severity.Critical, true);
            }
        }

        public void RemoveBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // As in EditBtn_Click, the clicked row is selected first, so its index also
                // addresses the view model's FontList.
                FontListBox.SelectedItem = ((FrameworkElement)sender).DataContext;
                int _index = FontListBox.SelectedIndex;
                FontData fd = _viewModel.FontList.ElementAt(_index);

                // While the PJL alert is required, only a MarkedToRemove font may be changed. Any
                // other type routes to the alert instead.
                if ((this.DiscoveredPrintersList.SelectedItem as PrinterData).PJLFileAccessAlertRequired && fd.PersistenceType != FontData.SupportedPersistenceType.MarkedToRemove)
                {
                    _viewModelServices.GetStateManager().GoToState(ViewModel.Statemanager.FMUState.PJLACCESSCONTROL_ALERT, null);
                }
                else
                {
                    // Removal toggles permanent fonts: Permanent becomes MarkedToRemove and
                    // MarkedToRemove returns to Permanent. Only ReadyToSend fonts leave the list
                    // at once.
                    switch (fd.PersistenceType)
                    {
                        case FontData.SupportedPersistenceType.Permanent:
                            _viewModel.FontList.ElementAt(_index).FontPersistenceType = FontData.SupportedPersistenceType.MarkedToRemove;
                            break;
                        case FontData.SupportedPersistenceType.MarkedToRemove:
                            _viewModel.FontList.ElementAt(_index).FontPersistenceType = FontData.SupportedPersistenceType.Permanent;
                            break;
                        case FontData.SupportedPersistenceType.ReadyToSend:
                            // The same index removes the font from the view model list and from
                            // the selected printer's model list, which relies on both lists being
                            // aligned.
                            _viewModel.FontList.RemoveAt(_index);                           //removing from UI thru viewmodel
                            _printerDataManager.GetSelectedPrinterItem().FontList.RemoveAt(_index);  //Removing from the model
                            _printerDataManager.NotifyFontListUpdated(false);
                            // Removing a ReadyToSend font can change whether Save Fonts applies,
                            // so the buttons are recomputed before returning.
                            updateButtonStatus();
                            return;
                    }
                    // Reads the type just set on the selected font. The ReadyToSend case returns
                    // earlier, so in practice true is passed only when the font is now
                    // MarkedToRemove.
                    if ((this.FontListBox.SelectedItem as FontData).PersistenceType == FontData.SupportedPersistenceType.MarkedToRemove ||
                        (this.FontListBox.SelectedItem as FontData).PersistenceType == FontData.SupportedPersistenceType.ReadyToSend)
                    {
                        _printerDataManager.NotifyFontListUpdated(true);
                    }
                    else
                    {
                        _printerDataManager.NotifyFontListUpdated(false);
                    }
                }
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Error occured in Removing fonts" + ex.Message, FMUDataModel.Logger.Severity.Critical, true);
            }
        }

        /// <summary>
        /// Selects the row whose remove button was clicked, removes that printer from the root by
        /// index and IP address, clears the fonts, rebinds the list and picks a neighbour. With 3
        /// printers, removing index 2 leaves Count 2 equal to the index, so index 1 is selected.
        /// Removing index 0 leaves Count 2, so the next printer, now at 0, is selected. Removing
        /// the only printer gives index -1.
        /// </summary>
        public void RemovePrinterBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int _prevIndex = 0; ;
                DiscoveredPrintersList.SelectedItem = ((FrameworkElement)sender).DataContext;
                if ((_prevIndex = DiscoveredPrintersList.SelectedIndex) >= 0)
                {
                    _printerDataManager._fmuRoot.RemovePrinter(
                                                    _prevIndex,
                                                    (DiscoveredPrintersList.SelectedItem as PrinterData).IPAddress
                                                    );

                    _viewModel.PopulateFonts(null);
                    DiscoveredPrintersList.DataContext = _printerDataManager.GetPrinterItems();
                    _printerDataManager.NotifyFontListUpdated(false);
                    if (DiscoveredPrintersList.Items.Count > _prevIndex)
                    {
                        DiscoveredPrintersList.SelectedIndex = _prevIndex;
                    }
                    else if (DiscoveredPrintersList.Items.Count == _prevIndex)
                    {
                        DiscoveredPrintersList.SelectedIndex = _prevIndex - 1;
                    }
                    else if (DiscoveredPrintersList.Items.Count >= 0)
                    {
                        DiscoveredPrintersList.SelectedIndex = 0;
                    }
                    if (DiscoveredPrintersList.SelectedIndex < 0)
                    {
                        // With no printer left, the count status and the controller's send button
                        // are hidden.
                        _viewModel.PrintListCountStatus = Visibility.Hidden;
                        (_viewModelServices as ViewModel.FMUControllers).SendButtonVisibilty = Visibility.Hidden;
                    }
                    else
                    {
                        // The flag makes the handler call below treat the new selection as a
                        // refresh, so that printer's fonts are reread. The list is passed as
                        // sender because the handler casts sender to ListBox.
                        _printerDataManager._bRefreshselectedPrinterFonts = true;
                        DiscoveredPrintersList_SelectionChanged(DiscoveredPrintersList, null);
                    }
                }
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log("PrinterListUC: Failed to remove Printer" + ex.Message, FMUDataModel.Logger.Severity.Warning, true);
            }
        }

        private void FontListScroll()
        {
            //Scroll to particular font if available.
            if (_printerDataManager._selectedFontitem != null)
            {
                FontListBox.ScrollIntoView(_printerDataManager._selectedFontitem);
                // Clearing the item after scrolling means a later refresh does not jump back to
                // the same font.
                _printerDataManager._selectedFontitem = null;
            }
        }
        /// <summary>
        /// After the bound data updates, the font list scrolls to its first font so a new list
        /// starts at the top.
        /// </summary>
        private void ListBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (FontListBox.Items.Count > 0)
            {
                FontListBox.ScrollIntoView(FontListBox.Items[0]);
            }
        }
        /// <summary>
        /// Recomputes the buttons, fills the fonts of the new selection and records its index in
        /// the manager. A refresh happens on a mouse click, while the application is loading, or
        /// when the refresh flag is set. In a refresh, buttons stay disabled and the updating
        /// indicator shows until UpdateListSelectionChange runs. Otherwise the font list is only
        /// scrolled.
        /// </summary>
        private void DiscoveredPrintersList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            updateButtonStatus();

            if (DiscoveredPrintersList.SelectedIndex >= 0)
            {
                PrinterData oPrinterData = (PrinterData)DiscoveredPrintersList.SelectedItem;
                ListBox listbox = (ListBox)sender;
                bool bUpdateUI = false;
                // The refresh flag is cleared here, so one RemovePrinterBtn_Click request causes
                // one refresh. The controller's buttons are disabled until
                // UpdateListSelectionChange enables them again.
                if (listbox != null && (listbox.IsMouseCaptured || _printerDataManager._fmuRoot._bApplicationLoading || _printerDataManager._bRefreshselectedPrinterFonts))
                {
                    _printerDataManager._bRefreshselectedPrinterFonts = false;
                    bUpdateUI = true;
                    _viewModel.IsUpdatingFontsComplete = Visibility.Visible;
                    _viewModel.PrintListCountStatus = Visibility.Collapsed;
                    this.BarcodeBtn.IsEnabled = this.AddFontsBtn.IsEnabled = this.SaveFontsBtn.IsEnabled = this.PrintFontsBtn.IsEnabled = false;
                    this.BarcodeBtn.Opacity = this.AddFontsBtn.Opacity = this.SaveFontsBtn.Opacity = this.PrintFontsBtn.Opacity = 0.5;
                    (_viewModelServices as ViewModel.FMUControllers).AreButtonsEnabled = false;
                }
                else if (!oPrinterData.PSSupport || (DiscoveredPrintersList.SelectedItem as PrinterData).isLowEndDevice())
                {
                    // Without a refresh, printers lacking PS support and low-end devices lose
                    // Barcode and Save Fonts, even where updateButtonStatus enabled them.
                    this.BarcodeBtn.IsEnabled = this.SaveFontsBtn.IsEnabled = false;
                    this.BarcodeBtn.Opacity = this.SaveFontsBtn.Opacity = 0.5;
                }
                _viewModel.PopulateFonts(oPrinterData);
                _printerDataManager.UpdateSelectedPrinterItems(oPrinterData);

                // The recorded index is what the constructor restores.
                _printerDataManager._selectedPrinterIndex = DiscoveredPrintersList.SelectedIndex;
                DiscoveredPrintersList.ScrollIntoView(DiscoveredPrintersList.SelectedItem);
                _printerDataManager.NotifyFontListUpdated(false);
                // Background get 'PJL FILE ACCESS STATUS' for Low-End printers
                if (oPrinterData.isLowEndDevice())
                {
                    // This check runs only for low-end printers and only during a refresh. It sets
                    // PJLFileAccessAlertRequired, which AddFonts_Click and RemoveBtn_Click read to
                    // route to the alert. The flag is written on this thread, not through the
                    // dispatcher.
                    _backgroundPJLFileAccessControlThread = new Thread(() => 
                    {
                        if (bUpdateUI)
                        {
                            if (!_printerDataManager._fmuRoot.IsAddDeleteFontSupported(oPrinterData))
                            {
                                oPrinterData.PJLFileAccessAlertRequired = true;
                            }
                            else
                            {
                                oPrinterData.PJLFileAccessAlertRequired = false;
                            }
                            FMUDataModel.Logger.Log(string.Format("PrinterListUserControl _backgroundPJLFileAccessControlThread => IPAddress = {0}  PJLFileAccessAlertRequired = {1}",
                                oPrinterData.IPAddress, oPrinterData.PJLFileAccessAlertRequired),
                                FMUDataModel.Logger.Severity.Info, true);
                        }
                    });
                    _backgroundPJLFileAccessControlThread.Start();
                }
                // FontListScroll is queued to the UI thread first. During a refresh, the font list
                // read then runs on this background thread, and UpdateListSelectionChange is
                // queued only after that read returns.
                _backgroundFontsScrollThread = new Thread(() =>
                {
                    Dispatcher.BeginInvoke(new Action(FontListScroll));

                    if (bUpdateUI)
                    {
                        _printerDataManager._fmuRoot.GetFontList(oPrinterData.IPAddress, true);
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            UpdateListSelectionChange();
                        }));
                    }
                });
                _backgroundFontsScrollThread.Start();
            }
            // The loading flag is cleared after every selection change. Later selections refresh
            // only on a mouse click or when the refresh flag is set.
            _printerDataManager._fmuRoot._bApplicationLoading = false;
        }
        /// <summary>
        /// Runs on the UI thread after a refresh has read the printer's fonts. It hides the
        /// updating indicator, rebinds the printer list and restores the selection. It then refills
        /// the fonts, sets the buttons again and enables the controller's buttons.
        /// </summary>
        private void UpdateListSelectionChange()
        {
            _viewModel.IsUpdatingFontsComplete = Visibility.Collapsed;
            _viewModel.PrintListCountStatus = Visibility.Visible;
            // The index is saved before rebinding because replacing the DataContext can change the
            // list's selection.
            int currPrinterIndex = DiscoveredPrintersList.SelectedIndex;
            DiscoveredPrintersList.DataContext = _printerDataManager.GetPrinterItems();
            //Set back the list to the selected printer index
            if (currPrinterIndex > -1)
            {
                DiscoveredPrintersList.SelectedIndex = currPrinterIndex;
                this.AddFontsBtn.IsEnabled = true;
                this.AddFontsBtn.Opacity = 1;
                PrinterData tempPrinterData = (PrinterData)DiscoveredPrintersList.SelectedItem;
                // The same printer stays selected, so no SelectionChanged shows the fonts just read.
                _viewModel.PopulateFonts(tempPrinterData);
                _printerDataManager.NotifyFontListUpdated(false);
                // There is no else branch here, so Barcode stays in the disabled state set by the
                // refresh unless one of these conditions enables it.
                if ((DiscoveredPrintersList.SelectedItem as PrinterData).isLowEndDevice())
                {
                    this.BarcodeBtn.IsEnabled = false;
                    this.BarcodeBtn.Opacity = 0.5;
                }
                else if ((DiscoveredPrintersList.SelectedItem as PrinterData).HDDSupport || ((DiscoveredPrintersList.SelectedItem as PrinterData).SupportFlashIfNoHDD == 1 &&
                        !(DiscoveredPrintersList.SelectedItem as PrinterData).HDDSupport && (DiscoveredPrintersList.SelectedItem as PrinterData).FlashSupport))
                {
                    this.BarcodeBtn.IsEnabled = true;
                    this.BarcodeBtn.Opacity = 1;
                }
                if (!tempPrinterData.PSSupport && !tempPrinterData.PCLSupport)
                {
                    this.AddFontsBtn.IsEnabled = false;
                    this.AddFontsBtn.Opacity = 0.5;
                }
                // Print Fonts is only turned on here, never off, so it remains disabled from the
                // refresh when no font is installed.
                if (tempPrinterData.InstalledFontCount > 0)
                {
                    this.PrintFontsBtn.IsEnabled = true;
                    this.PrintFontsBtn.Opacity = 1;
                }
                // Save Fonts, disabled for the refresh, follows the printer's fonts again where a
                // selection without a refresh would leave it.
                if (tempPrinterData.PSSupport && !tempPrinterData.isLowEndDevice())
                {
                    updateButtonStatus();
                }
            }
            else if (currPrinterIndex == -1 && DiscoveredPrintersList.Items.Count > 0)
            {
                // If nothing was selected but printers exist, the first printer is selected.
                DiscoveredPrintersList.SelectedIndex = 0;
            }
            (_viewModelServices as ViewModel.FMUControllers).AreButtonsEnabled = true;
        }
    }
}
