using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using FMUController;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the barcode utility screen: whether the utility is installed on the selected
    /// printer, and its install, remove and test print, each run off the UI thread in the printer
    /// data manager's _backgroundInstallationThread. The jobs run only where the barcode setting is
    /// on.
    /// </summary>
    public class IntelligentBarcodeUtilityVM : IViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// The screen the barcode utility was opened from, which Close returns to. Static, because
        /// the overwrite confirmation builds this screen again before it is closed.
        /// </summary>
        private static Statemanager.FMUState _returnState = Statemanager.FMUState.PRINTER_SELECTION;

        /// <summary>
        /// Set by the overwrite confirmation's OK: the next barcode screen installs the utility
        /// again over the installed one.
        /// </summary>
        public static bool ReinstallOnOpen;

        private IViewModelServices _viewModelServices;
        private PrinterDataManager _printerDataManager;
        private PrinterData _printer;
        private bool _isBarcodeEnabled;
        private bool _isInstalled;
        private bool _isBusy;

        public IntelligentBarcodeUtilityVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            _printerDataManager = viewModelServices.GetPrinterDataManager();
            _printer = _printerDataManager.GetSelectedPrinterItem();

            // While this screen is built, the state manager still holds the screen being left.
            Statemanager.FMUState currentState = viewModelServices.GetStateManager().GetCurrentState();
            if (currentState != Statemanager.FMUState.BARCODE_UTILITY && currentState != Statemanager.FMUState.OVERWRITE_CONFIRMATION)
            {
                _returnState = currentState;
            }

            _isBarcodeEnabled = _printerDataManager._fmuRoot.IsBarCodeEnabled();
            _isInstalled = _printerDataManager._fmuRoot.GetBarCodeInstalledStatus(_printer);
            if (ReinstallOnOpen)
            {
                ReinstallOnOpen = false;
                RunOperation(EnumCollection.BarcodeOperation.INSTALL);
            }
        }

        /// <summary>
        /// Install, remove and test print are offered only while the barcode setting is on and no
        /// job runs.
        /// </summary>
        public bool CanOperate
        {
            get { return _isBarcodeEnabled && !_isBusy; }
        }

        /// <summary>
        /// Remove and test print need the utility on the printer.
        /// </summary>
        public bool CanRemoveOrPrint
        {
            get { return CanOperate && _isInstalled; }
        }

        /// <summary>
        /// The screen stays until its job ends, so the result reaches it.
        /// </summary>
        public bool CanClose
        {
            get { return !_isBusy; }
        }

        public string StatusText
        {
            get
            {
                if (!_isBarcodeEnabled)
                {
                    return TextResources.TextResources.IDS_BARCODE_DISABLED;
                }
                if (_isBusy)
                {
                    return TextResources.TextResources.IDS_BARCODE_WORKING;
                }
                return string.Format(_isInstalled ? TextResources.TextResources.IDS_BARCODE_INSTALLED : TextResources.TextResources.IDS_BARCODE_NOT_INSTALLED,
                    _printer.IPAddress);
            }
        }

        /// <summary>
        /// When the utility is already installed, the overwrite confirmation asks first.
        /// </summary>
        public void OnInstall()
        {
            if (_isInstalled)
            {
                _printerDataManager._overwriteConfirmation = EnumCollection.OverwriteConfirmation.BARCODE_UTILITY;
                _viewModelServices.GetStateManager().GoToState(Statemanager.FMUState.OVERWRITE_CONFIRMATION);
            }
            else
            {
                RunOperation(EnumCollection.BarcodeOperation.INSTALL);
            }
        }

        public void OnRemove()
        {
            RunOperation(EnumCollection.BarcodeOperation.REMOVE);
        }

        public void OnTestPrint()
        {
            RunOperation(EnumCollection.BarcodeOperation.PRINT_ONLY);
        }

        /// <summary>
        /// Returns to the screen the barcode utility was opened from. The state manager's previous
        /// state is not used: after the overwrite confirmation or About it is no longer that screen.
        /// </summary>
        public void OnClose()
        {
            _viewModelServices.GetStateManager().GoToState(_returnState);
        }

        /// <summary>
        /// Runs the job on the printer data manager's background thread; the screen's state and
        /// the result message are set back on the UI thread.
        /// </summary>
        private void RunOperation(EnumCollection.BarcodeOperation operation)
        {
            if (!_isBarcodeEnabled || _printerDataManager.isBarcodeThreadAlive())
            {
                return;
            }
            FMURoot fmuRoot = _printerDataManager._fmuRoot;
            PrinterData printer = _printer;
            Dispatcher dispatcher = Application.Current.Dispatcher;
            SetBusy(true);

            _printerDataManager._backgroundInstallationThread = new Thread(() =>
            {
                bool success = fmuRoot.DoBarCodeOperation(printer, operation);
                bool installed = fmuRoot.GetBarCodeInstalledStatus(printer);
                Logger.Log("BarcodeUtility: " + operation.ToString() + " on " + printer.IPAddress + (success ? " succeeded" : " failed"),
                    success ? Logger.Severity.Info : Logger.Severity.Error);
                dispatcher.BeginInvoke(new Action(() =>
                {
                    _isInstalled = installed;
                    SetBusy(false);
                    (_viewModelServices as FMUControllers).ShowMessage(string.Format(GetResultMessage(operation, success), printer.IPAddress));
                }));
            });
            _printerDataManager._backgroundInstallationThread.Start();
        }

        private static string GetResultMessage(EnumCollection.BarcodeOperation operation, bool success)
        {
            switch (operation)
            {
                case EnumCollection.BarcodeOperation.INSTALL:
                    return success ? TextResources.TextResources.IDS_BARCODE_INSTALL_SUCCEEDED : TextResources.TextResources.IDS_BARCODE_INSTALL_FAILED;
                case EnumCollection.BarcodeOperation.REMOVE:
                    return success ? TextResources.TextResources.IDS_BARCODE_REMOVE_SUCCEEDED : TextResources.TextResources.IDS_BARCODE_REMOVE_FAILED;
                default:
                    return success ? TextResources.TextResources.IDS_BARCODE_TEST_PRINT_SUCCEEDED : TextResources.TextResources.IDS_BARCODE_TEST_PRINT_FAILED;
            }
        }

        /// <summary>
        /// Every bound property follows the busy and installed states, so all of them are raised.
        /// </summary>
        private void SetBusy(bool isBusy)
        {
            _isBusy = isBusy;
            // An empty name tells WPF that all properties changed.
            OnPropertyChanged(string.Empty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
