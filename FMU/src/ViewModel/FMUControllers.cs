using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using FMUController;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// The main window's data context: starts the controller, the printer data and the screens, and
    /// holds the state of the window's own buttons and message popup. Property changes are raised
    /// on the window's dispatcher, so worker threads may set them.
    /// </summary>
    public class FMUControllers : IViewModelServices, IStateChangedListener, INotifyPropertyChanged
    {
        private IContentContainer _contentContainer;
        private Dispatcher _dispatcher;
        private PrinterDataManager _printerDataManager;
        private Statemanager _stateManager;

        private string _infoMsg;
        private bool _isMessagePopupOpen;
        private Visibility _backButtonVisibility = Visibility.Collapsed;
        private Visibility _closeButtonVisibility = Visibility.Visible;
        private Visibility _progressVisibilityMask = Visibility.Collapsed;
        private Visibility _sendButtonVisibilty = Visibility.Hidden;
        private bool _isValidFontSelected;
        private bool _areButtonsEnabled = true;

        /// <summary>
        /// The printer data manager exists from here on, because the window reads the screen
        /// height from it before Initialize runs.
        /// </summary>
        public FMUControllers(IContentContainer contentContainer, Dispatcher dispatcher)
        {
            _contentContainer = contentContainer;
            _dispatcher = dispatcher;
            _printerDataManager = new PrinterDataManager(this);
        }

        /// <summary>
        /// Starts the controller, loads the saved printers and shows the printer list.
        /// </summary>
        public bool Initialize()
        {
            FMURoot fmuRoot = new FMURoot();
            if (!fmuRoot.Initialize())
            {
                return false;
            }
            _printerDataManager._fmuRoot = fmuRoot;
            _stateManager = new Statemanager(this, _contentContainer);
            _stateManager.RegisterStateChangedListener(this);
            _stateManager.Initialize();
            return true;
        }

        /// <summary>
        /// False while fonts are being sent (the progress mask is shown for the length of a send)
        /// or the barcode utility's thread runs.
        /// </summary>
        public bool OkToShutDown()
        {
            return ProgressVisibilityMask != Visibility.Visible && !_printerDataManager.isBarcodeThreadAlive();
        }

        /// <summary>
        /// The Install button is offered when the selected printer has fonts waiting to be sent or
        /// removed.
        /// </summary>
        public void OnFontListChange(FontListData fontList)
        {
            IsValidFontSelected = fontList != null && fontList.Any(font =>
                font.PersistenceType == FontData.SupportedPersistenceType.ReadyToSend ||
                font.PersistenceType == FontData.SupportedPersistenceType.MarkedToRemove);
        }

        /// <summary>
        /// The window's Back button serves the two status screens only.
        /// </summary>
        public void OnStateChanged(Statemanager.FMUState state)
        {
            BackButtonVisibility = (state == Statemanager.FMUState.SENDING_STATUS || state == Statemanager.FMUState.EXPORT_SENDING_STATUS)
                ? Visibility.Visible : Visibility.Collapsed;
        }

        public PrinterDataManager GetPrinterDataManager()
        {
            return _printerDataManager;
        }

        public Statemanager GetStateManager()
        {
            return _stateManager;
        }

        #region Bound properties
        public string InfoMsg
        {
            get { return _infoMsg; }
            set
            {
                if (_infoMsg != value)
                {
                    _infoMsg = value;
                    OnPropertyChanged("InfoMsg");
                }
            }
        }

        public bool IsMessagePopupOpen
        {
            get { return _isMessagePopupOpen; }
            set
            {
                if (_isMessagePopupOpen != value)
                {
                    _isMessagePopupOpen = value;
                    OnPropertyChanged("IsMessagePopupOpen");
                }
            }
        }

        /// <summary>
        /// Shows the message in the main window's message popup.
        /// </summary>
        public void ShowMessage(string message)
        {
            InfoMsg = message;
            IsMessagePopupOpen = true;
        }

        public Visibility BackButtonVisibility
        {
            get { return _backButtonVisibility; }
            set
            {
                if (_backButtonVisibility != value)
                {
                    _backButtonVisibility = value;
                    OnPropertyChanged("BackButtonVisibility");
                }
            }
        }

        public Visibility CloseButtonVisibility
        {
            get { return _closeButtonVisibility; }
            set
            {
                if (_closeButtonVisibility != value)
                {
                    _closeButtonVisibility = value;
                    OnPropertyChanged("CloseButtonVisibility");
                }
            }
        }

        /// <summary>
        /// Visible while a send runs.
        /// </summary>
        public Visibility ProgressVisibilityMask
        {
            get { return _progressVisibilityMask; }
            set
            {
                if (_progressVisibilityMask != value)
                {
                    _progressVisibilityMask = value;
                    OnPropertyChanged("ProgressVisibilityMask");
                }
            }
        }

        /// <summary>
        /// Raised on every set, so the window slides the Install button to match even when the
        /// value is unchanged.
        /// </summary>
        public bool IsValidFontSelected
        {
            get { return _isValidFontSelected; }
            set
            {
                _isValidFontSelected = value;
                OnPropertyChanged("IsValidFontSelected");
            }
        }

        /// <summary>
        /// The window hides the Install button whenever this is set.
        /// </summary>
        public Visibility SendButtonVisibilty
        {
            get { return _sendButtonVisibilty; }
            set
            {
                _sendButtonVisibilty = value;
                OnPropertyChanged("SendButtonVisibilty");
            }
        }

        /// <summary>
        /// False while the printer list reads the selected printer's fonts.
        /// </summary>
        public bool AreButtonsEnabled
        {
            get { return _areButtonsEnabled; }
            set
            {
                if (_areButtonsEnabled != value)
                {
                    _areButtonsEnabled = value;
                    OnPropertyChanged("AreButtonsEnabled");
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(new Action(() => OnPropertyChanged(propertyName)));
                return;
            }
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
