/*
 * Hosts the main window of the font manager. It builds the controller that serves as data context,
 * swaps views into a content panel, and installs or removes fonts on the selected printer. Send
 * fills _fontsToSend from the selected printer's font list and starts a worker thread that walks
 * that list. The worker writes each item's state back into the same collection, and it shows the
 * navigation buttons again when it ends. Back moves on only once that worker has finished, and
 * closing is cancelled while the controller reports it is not ready to shut down.
 */
using FMU;
using FMU.View;
using FMU.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using FMUDataModel;
using FMUController;
using System.Threading;
using System.ComponentModel;
using Microsoft.Win32;
using static FMU.ViewModel.Statemanager;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
using System.Windows.Interop;

namespace FMU
{
    public partial class FMUMainWindow : Window, IContentContainer
    {
        /// <summary>
        /// Index passed to GetWindowLong and SetWindowLong to read or write the window's style
        /// bits.
        /// </summary>
        const int GWL_STYLE = -16;
        /// <summary>
        /// Style bit for the window's system menu; it is cleared at load so the title bar loses
        /// that menu.
        /// </summary>
        const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        #region Member Variables
        /// <summary>
        /// Worker started by Send. Close uses it to stop the run, and Back uses it to tell whether
        /// the run has finished.
        /// </summary>
        private Thread _backgroundSendingThread;
        public ObservableCollection<PrinterData> objPrinters = new ObservableCollection<PrinterData>();
        /// <summary>
        /// View model that becomes the DataContext in Initialize and that every handler in this
        /// window queries for state and data.
        /// </summary>
        private FMU.ViewModel.FMUControllers _fmuController;
        #endregion

        #region Initialization
        public FMUMainWindow()
        {
            // Mirrors the whole layout for right-to-left cultures before the XAML content is
            // built.
            if (CultureInfo.CurrentCulture.TextInfo.IsRightToLeft == true)
            {
                FlowDirection = FlowDirection.RightToLeft;
            }

            try
            {
                // The controller is built before InitializeComponent. A failure is only shown in a
                // message box, and construction carries on.
                _fmuController = new FMU.ViewModel.FMUControllers(this, Dispatcher);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            InitializeComponent();
            // Setup that needs the native window handle waits for Loaded, when that handle exists.
            Loaded += FMUMainWindow_Loaded;
        }

        private void FMUMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The wait cursor spans the whole startup, including controller initialization. It is
            // cleared at the end only if startup does not exit the process.
            Mouse.OverrideCursor = Cursors.Wait;
            // Height is recomputed whenever the display changes. The handler is also called once
            // right away with null arguments, which it ignores.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            //Get the Height which is corresponding to the 4:3 Resolution 1024x768
            SystemEvents_DisplaySettingsChanged(null, null);

            // Get the handle to the window, needed to remove the system menu
            IntPtr hwnd = new WindowInteropHelper(this).Handle;

            // Reads the current style and clears only the system-menu bit, so every other style
            // bit is left as it was.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

            // If initialization fails, the process ends here, so the property-change subscription
            // below is never made.
            if (!Initialize())
            {
                Environment.Exit(0);
            }

            // From here on, controller property changes drive the Send button slide animations.
            _fmuController.PropertyChanged += _fmuController_PropertyChanged;
            Mouse.OverrideCursor = null;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // While work is still in progress, the close is cancelled and a popup asks the user to
            // wait; pMessageOK_Click dismisses that popup.
            if (!_fmuController.OkToShutDown())
            {
                e.Cancel = true;
                _fmuController.InfoMsg = TextResources.TextResources.IDS_WAIT_UNTIL_FMU_PROCESS_COMPLETE;
                _fmuController.IsMessagePopupOpen = true;
            }

            base.OnClosing(e);
        }
        private void pMessageOK_Click(object o, RoutedEventArgs e)
        {
            _fmuController.IsMessagePopupOpen = false;
        }
        /// <summary>
        /// Height is 768 when the reported screen height is above 768 and 720 otherwise: a height
        /// of 1080 gives 768, and a height of exactly 768 gives 720.
        /// </summary>
        public void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Changed the height to 768 only when the screen resolution greater than 1024x768.
            // otherwise use 720
            Height = _fmuController.GetPrinterDataManager().ScreenResolutionHeight > 768 ? 768 : 720;
        }

        private bool Initialize()
        {
            // Handlers and the title are wired before controller initialization. On failure the
            // application is shut down and false tells the Loaded handler to exit the process.
            DataContext = _fmuController;

            CloseButton.Click += CloseButton_Click;
            AboutButton.Click += AboutButton_Click;
            SendButton.Click += SendButton_Click;
            Title = TextResources.TextResources.IDS_FMU_CAPTION;

            if (!_fmuController.Initialize())
            {
                Logger.Log("Failed to Initialize FMU Controller!", Logger.Severity.Error);
                Application.Current.Shutdown();
                return false;
            }
            else
            {
                Logger.Log("Initializing FMU controller Success", Logger.Severity.Info);
            }
            return true;
        }
        #endregion

        #region Event Handlers
        private void AboutButton_Click(object o, RoutedEventArgs e)
        {
            _fmuController.GetStateManager().GoToState(FMUState.ABOUT);
        }
        private void CloseButton_Click(object o, RoutedEventArgs e)
        {
            OnCloseRequest();
        }
        /// <summary>
        /// On activation the app rechecks whether a PJL file access control alert is needed.
        /// </summary>
        public void ApplicationActivated(object o, EventArgs e)
        {
            _fmuController.GetPrinterDataManager().CheckAndUpdatePJLFileAccessControlAlertRequired();
        }
        #endregion

        #region Utility functions
        /// <summary>
        /// Runs on a worker thread and processes _fontsToSend in list order. WAITING_TO_REMOVE
        /// items are deletions and WAITING_TO_SEND items are installs. Each result is written back
        /// to the item's FontState and reported to telemetry with code "17" for removal and "16"
        /// for install.
        /// </summary>
        private void SendingFontsOnBackgroundThread()
        {
            // The worker reads everything through the data manager. It asks it for the selected
            // printer again at each printer call instead of keeping one reference.
            FMU.ViewModel.PrinterDataManager printerDataManager = _fmuController.GetPrinterDataManager();
            FMURoot fmuRoot = printerDataManager._fmuRoot;
            // Baseline font count, read once before any change. The final install check measures
            // against it, and the cache flag is passed as true on every list query here.
            int existingFontCount = fmuRoot.GetFontList(printerDataManager.GetSelectedPrinterItem().IPAddress, cacheFlag: true).Count;
            int installedFontCount = 0;
            int removedFonts = 0;

            // Items are handled one at a time in the order Send sorted them, and the worker blocks
            // on sleeps between printer calls.
            foreach (ViewModel.Data.SendingItem sentFont in printerDataManager._fontsToSend)
            {
                if (sentFont.FontState == EnumCollection.State.WAITING_TO_REMOVE)
                {
                    Logger.Log("Font Name: " + sentFont.FontName + " -Trying to Remove Index: " + sentFont.FontIndex, Logger.Severity.Info);
                    // REMOVING is set before the printer call, so the item shows as in progress
                    // while the call runs.
                    sentFont.FontState = EnumCollection.State.REMOVING;

                    // A delete call that returns 0 counts as success, and WaitFor_Sec pauses two
                    // seconds before the result is recorded.
                    if (fmuRoot.DeleteFont(printerDataManager.GetSelectedPrinterItem().IPAddress, sentFont._fontItem) == 0 && WaitFor_Sec(2))
                    {
                        // Only after the last item does the worker poll the font list, up to five
                        // rounds of five seconds each. It stops early once the list is not empty.
                        if (printerDataManager._fontsToSend.Last().Equals(sentFont))
                        {
                            for (int attempt = 0; attempt < 5; attempt++)
                            {
                                WaitFor_Sec(5);
                                if (fmuRoot.GetFontList(printerDataManager.GetSelectedPrinterItem().IPAddress, cacheFlag: true).Count != 0)
                                {
                                    break;
                                }
                            }
                        }
                        // Each counted removal lowers the total that the final install check
                        // expects.
                        removedFonts++;
                        sentFont.FontState = EnumCollection.State.REMOVED;

                        Telemetry.Instance.TrackInstallEvent(true, printerDataManager.GetSelectedPrinterItem()?.ModelName,
                            sentFont._fontItem.FontName, "17", sentFont._fontItem.PDLType.ToString());
                    }
                    else
                    {
                        // A failed delete of the last item runs the same final polling before the
                        // recheck below.
                        if (printerDataManager._fontsToSend.Last().Equals(sentFont))
                        {
                            for (int attempt = 0; attempt < 5; attempt++)
                            {
                                WaitFor_Sec(5);
                                if (fmuRoot.GetFontList(printerDataManager.GetSelectedPrinterItem().IPAddress, cacheFlag: true).Count != 0)
                                {
                                    break;
                                }
                            }
                        }

                        // A failed delete call is rechecked against the printer, because the font
                        // may have gone anyway. Only if it is still there is the item marked
                        // REMOVE_FAILED.
                        if (fmuRoot.IsFontRemoved(printerDataManager.GetSelectedPrinterItem().IPAddress, sentFont._fontItem))
                        {
                            removedFonts++;
                            sentFont.FontState = EnumCollection.State.REMOVED;
                            Telemetry.Instance.TrackInstallEvent(true, printerDataManager.GetSelectedPrinterItem()?.ModelName,
                                sentFont._fontItem.FontName, "17", sentFont._fontItem.PDLType.ToString());
                        }
                        else
                        {
                            sentFont.FontState = EnumCollection.State.REMOVE_FAILED;
                            Telemetry.Instance.TrackInstallEvent(false, printerDataManager.GetSelectedPrinterItem()?.ModelName,
                                sentFont._fontItem.FontName, "17", sentFont._fontItem.PDLType.ToString());
                        }
                    }
                }
                else if (sentFont.FontState == EnumCollection.State.WAITING_TO_SEND)
                {
                    // SENDING is set before AddFont is called, so the item shows as in progress
                    // during the call.
                    sentFont.FontState = EnumCollection.State.SENDING;
                    // Only eSuccess counts as a sent font. Any other error code marks the item
                    // SEND_FAILED, and it adds nothing to installedFontCount.
                    if (fmuRoot.AddFont(printerDataManager.GetSelectedPrinterItem(), sentFont._fontItem) == FontUtility.eFontErrorCode.eSuccess && WaitFor_Sec(2))
                    {
                        // For Match and batch
                        // Consider as 2 add 1 for OTF and another for MC
                        if (sentFont._fontItem.TargetPDLType == FontData.SupportedPDLType.PSANDPCL
                            && !printerDataManager.GetSelectedPrinterItem().isLowEndDevice())
                        {
                            installedFontCount += 2;
                        }
                        else
                        {
                            installedFontCount += 1;
                        }

                        // After the last successful send, the list is polled up to two rounds of
                        // three seconds each. Polling stops once the list holds the baseline plus
                        // every counted install.
                        if (printerDataManager._fontsToSend.Last().Equals(sentFont))
                        {
                            for (int attempt = 0; attempt < 2; attempt++)
                            {
                                WaitFor_Sec(3);
                                if (fmuRoot.GetFontList(printerDataManager.GetSelectedPrinterItem().IPAddress, cacheFlag: true).Count >= installedFontCount + existingFontCount)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // For items before the last one, the list is queried once and the
                            // worker waits one second before moving to the next item.
                            fmuRoot.GetFontList(printerDataManager.GetSelectedPrinterItem().IPAddress, cacheFlag: true);
                            WaitFor_Sec(1);
                        }
                        sentFont.FontState = EnumCollection.State.SENT;
                        // A font sent with a reminder becomes a memory font, which Back offers to
                        // send in the other language.
                        if (printerDataManager._remindFontItems.Remove(sentFont._fontItem))
                        {
                            printerDataManager.GetMemoryFontItems().Add(sentFont._fontItem);
                        }
                        // For TTF fonts telemetry reports the target PDL type; for every other
                        // font it reports the font's own PDL type.
                        Telemetry.Instance.TrackInstallEvent(true, printerDataManager.GetSelectedPrinterItem().ModelName, sentFont._fontItem.FontName, "16",
                            (sentFont._fontItem.PDLType == FontData.SupportedPDLType.TTF) ? sentFont._fontItem.TargetPDLType.ToString() : sentFont._fontItem.PDLType.ToString());

                    }
                    else
                    {
                        // A failed last item still refreshes the font list after a two-second
                        // pause.
                        if (printerDataManager._fontsToSend.Last().Equals(sentFont) && WaitFor_Sec(2))
                        {
                            fmuRoot.GetFontList(printerDataManager.GetSelectedPrinterItem().IPAddress, cacheFlag: true);
                        }
                        sentFont.FontState = EnumCollection.State.SEND_FAILED;
                        Telemetry.Instance.TrackInstallEvent(false, printerDataManager.GetSelectedPrinterItem().ModelName, sentFont._fontItem.FontName, "16",
                            (sentFont._fontItem.PDLType == FontData.SupportedPDLType.TTF) ? sentFont._fontItem.TargetPDLType.ToString() : sentFont._fontItem.PDLType.ToString());
                    }
                }
            }
            // When at least one install was counted, a summary row is appended and the worker
            // polls the printer until its font count reaches the expected total.
            if (installedFontCount > 0)
            {
                FMUDataModel.FontData installingRowFont = new FMUDataModel.FontData();
                installingRowFont.PDLType = FontData.SupportedPDLType.EMPTY;
                installingRowFont.FontName = string.Format(TextResources.TextResources.IDS_FMU_INSTALLING_FONTS, installedFontCount);
                // The summary row is an EMPTY-type placeholder whose name holds the count; three
                // counted installs fill the IDS_FMU_INSTALLING_FONTS format with 3.
                ViewModel.Data.SendingItem sendingItem = new ViewModel.Data.SendingItem(installingRowFont, EnumCollection.State.INSTALLING);
                // The add is queued on the application dispatcher at Background priority, and the
                // worker goes on without waiting for it to run.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                    new Action(() =>
                    {
                        _fmuController.GetPrinterDataManager()._fontsToSend.Add(sendingItem);
                    }));
                int loopcount = 0;
                bool success = false;

                // Up to eleven rounds, loopcount 0 through 10, each starting with a six-second
                // sleep, so about 66 seconds at most. Example: 10 fonts at start, two PSANDPCL
                // installs on a device that is not low end (counted 2 each) and one removal give a
                // target of 10 + 4 - 1 = 13.
                while (loopcount <= 10)
                {
                    WaitFor_Sec(6);
                    loopcount++;
                    FontListData fontList = fmuRoot.GetFontList(printerDataManager.GetSelectedPrinterItem().IPAddress, cacheFlag: true);
                    //adding existingFontCount to fontCountvalidation
                    if (fontList != null && fontList.Count >= installedFontCount + existingFontCount - removedFonts)
                    {
                        success = true;
                        // The last item in the list, which is the summary row, is marked
                        // INSTALLED. If no round reaches the target, it is marked
                        // INSTALLATION_FAILED instead.
                        printerDataManager._fontsToSend.Last().FontState = EnumCollection.State.INSTALLED;
                        break;
                    }
                }
                if (!success)
                {
                    printerDataManager._fontsToSend.Last().FontState = EnumCollection.State.INSTALLATION_FAILED;
                }
            }
            // These are set from the worker thread. They undo what Send set: the progress mask
            // hides and the Back and Close buttons return.
            _fmuController.ProgressVisibilityMask = Visibility.Collapsed;
            _fmuController.BackButtonVisibility = Visibility.Visible;
            _fmuController.CloseButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Blocks the calling thread for sec seconds and returns true so it can be chained with
        /// &amp;&amp; in the conditions above; only the worker thread calls it.
        /// </summary>
        private bool WaitFor_Sec(int sec)
        {
            System.Threading.Thread.Sleep(sec * 1000);
            return true;
        }
        #endregion

        private void SendButton_Click(object o, RoutedEventArgs e)
        {
            // The Send button slides out, and the previous run's send list and memory fonts are
            // cleared before a new list is built.
            SlideOutSendButton();
            PrinterDataManager printerDataManager = _fmuController.GetPrinterDataManager();
            printerDataManager._fontsToSend.Clear();
            printerDataManager.GetMemoryFontItems().Clear();

            _fmuController.GetStateManager().GoToState(FMUState.SENDING_STATUS);
            List<FMU.ViewModel.Data.SendingItem> sortedItems = new List<FMU.ViewModel.Data.SendingItem>();

            // Fonts the printer list marked to remove are removed by the worker and fonts ready to
            // send are sent. Fonts of any other persistence type are skipped.
            foreach (FontData font in printerDataManager.GetSelectedPrinterItem().FontList)
            {
                if (font.PersistenceType == FontData.SupportedPersistenceType.MarkedToRemove)
                {
                    sortedItems.Add(new FMU.ViewModel.Data.SendingItem(font, EnumCollection.State.WAITING_TO_REMOVE));
                }
                else if (font.PersistenceType == FontData.SupportedPersistenceType.ReadyToSend)
                {
                    sortedItems.Add(new FMU.ViewModel.Data.SendingItem(font, EnumCollection.State.WAITING_TO_SEND));
                }
            }

            sortedItems.Sort((item1, item2) => item1.FontIndex > item2.FontIndex ? -1 : (item1.FontIndex < item2.FontIndex ? 1 : 0));
            foreach (FMU.ViewModel.Data.SendingItem item in sortedItems)
            {
                printerDataManager._fontsToSend.Add(item);
            }

            // The worker is started only after the list is filled, because it reads _fontsToSend
            // from its first lines.
            _backgroundSendingThread = new Thread(() => { this.SendingFontsOnBackgroundThread(); });
            _backgroundSendingThread.Start();
            // Back and Close stay hidden and the progress mask stays shown until the worker
            // restores them at its end.
            _fmuController.CloseButtonVisibility = Visibility.Collapsed;
            _fmuController.BackButtonVisibility = Visibility.Collapsed;
            _fmuController.ProgressVisibilityMask = Visibility.Visible;
        }
        #region Data Binding

        private void OnCloseRequest()
        {
            // If work is still running, the send worker and the barcode installation thread are
            // aborted before shutdown.
            if (!_fmuController.OkToShutDown())
            {
                if (_backgroundSendingThread != null && _backgroundSendingThread.IsAlive)
                    _backgroundSendingThread.Abort();

                if (_fmuController.GetPrinterDataManager().isBarcodeThreadAlive())
                    _fmuController.GetPrinterDataManager()._backgroundInstallationThread.Abort();
            }

            // A search left running on the add-printers screen would keep its sweep thread, and
            // so the program, alive until every host was asked.
            if (_fmuController.GetStateManager().GetCurrentState() == FMUState.ADD_PRINTERS)
            {
                _fmuController.GetPrinterDataManager()._fmuRoot.StopDeviceDiscovery();
            }
           
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Property names are matched as literal strings, so they must equal exactly what the
        /// controller raises, including the SendButtonVisibilty spelling.
        /// </summary>
        void _fmuController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsValidFontSelected")
            {
                if (_fmuController.IsValidFontSelected)
                    SlideInSendButton();
                else
                    SlideOutSendButton();
            }
            else if (e.PropertyName == "SendButtonVisibilty")
            {
                SlideOutSendButton();
            }
        }
        #endregion

        #region Implementation of IContentContainer interface

        /// <summary>
        /// Holds only one view at a time: the panel is emptied, then the view is added as a
        /// UserControl.
        /// </summary>
        public void SetContent(IView content)
        {
            ContentContainer.Children.Clear();
            ContentContainer.Children.Add(content as UserControl);
        }

        public void ResetContentSize()
        {
        }

        public void ProcessRequest()
        {
           
        }
        #endregion

        #region animation
        /// <summary>
        /// Visibility changes only when the storyboard resource is found; without it the button
        /// keeps its current state.
        /// </summary>
        public void SlideInSendButton()
        {

            System.Windows.Media.Animation.Storyboard myStoryboard;
            myStoryboard = this.Resources["SlideInInstallButton"] as System.Windows.Media.Animation.Storyboard;
            if (myStoryboard != null)
            {
                myStoryboard.Begin(this);
                SendButton.Visibility = Visibility.Visible;
            }
        }

        public void SlideOutSendButton()
        {
            System.Windows.Media.Animation.Storyboard myStoryboard;
            myStoryboard = this.Resources["SlideOutInstallButton"] as System.Windows.Media.Animation.Storyboard;
            if (myStoryboard != null)
            {
                myStoryboard.Begin(this);
                SendButton.Visibility = Visibility.Hidden;
            }
        }
        #endregion
        private void showFileBtn_Click(object sender, RoutedEventArgs e)
        {
            _fmuController.GetPrinterDataManager().ShowExportFontFiles();
        }
        /// <summary>
        /// Back acts only in the two sending-status states. If the send worker exists and has
        /// finished, it is cleared, and the user goes to the TTF reminder when memory fonts remain
        /// or to printer selection with a refreshed font list when none do. Otherwise, with no
        /// barcode thread alive, it goes straight to printer selection.
        /// </summary>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((_fmuController.GetStateManager().GetCurrentState() == FMUState.SENDING_STATUS || _fmuController.GetStateManager().GetCurrentState() == FMUState.EXPORT_SENDING_STATUS) && _backgroundSendingThread != null && _backgroundSendingThread.IsAlive == false)
            {
                PrinterDataManager printerDataManager = _fmuController.GetPrinterDataManager();
                _backgroundSendingThread = null;
                if (printerDataManager.GetMemoryFontItems().Count <= 0)
                {
                    _fmuController.GetStateManager().GoToState(FMUState.PRINTER_SELECTION);
                    _fmuController.OnFontListChange(printerDataManager.GetSelectedPrinterItem().FontList);
                }
                else
                    _fmuController.GetStateManager().GoToState(FMUState.TTF_REMINDER);
            }
            else if ((_fmuController.GetStateManager().GetCurrentState() == FMUState.SENDING_STATUS || _fmuController.GetStateManager().GetCurrentState() == FMUState.EXPORT_SENDING_STATUS) && !_fmuController.GetPrinterDataManager().isBarcodeThreadAlive())
                _fmuController.GetStateManager().GoToState(FMUState.PRINTER_SELECTION);
        }
    }
}
