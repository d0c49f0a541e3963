using System.ComponentModel;
using FMUDataModel;

namespace FMU.ViewModel
{
    /// <summary>
    /// View model of the application settings screen: the user's telemetry choice, kept in
    /// XPntStrPrfl.ini ([Telemetry] UserTelemetryOption, "1" on, "0" off), where the controller's
    /// telemetry reads it before each event.
    /// </summary>
    public class AppSettingsVM : IViewModel, INotifyPropertyChanged
    {
        private const string TELEMETRY_SECTION = "Telemetry";
        private const string TELEMETRY_KEY = "UserTelemetryOption";

        private IViewModelServices _viewModelServices;
        private IConfigParser _configParser = new ConfigParser();
        /// <summary>
        /// The screen the settings were opened from, which OK and Cancel return to.
        /// </summary>
        private Statemanager.FMUState _returnState;
        private bool _isTelemetryEnabled;

        public AppSettingsVM(IViewModelServices viewModelServices)
        {
            _viewModelServices = viewModelServices;
            // While this screen is built, the state manager still holds the screen being left.
            _returnState = viewModelServices.GetStateManager().GetCurrentState();
            // Only "1" means on, as the controller's settings read it.
            _isTelemetryEnabled = _configParser.GetValue(TELEMETRY_SECTION, TELEMETRY_KEY, "0") == "1";
        }

        public bool IsTelemetryEnabled
        {
            get { return _isTelemetryEnabled; }
            set
            {
                if (_isTelemetryEnabled != value)
                {
                    _isTelemetryEnabled = value;
                    OnPropertyChanged("IsTelemetryEnabled");
                }
            }
        }

        /// <summary>
        /// Saves the choice and goes back; a file that cannot be written is told in the message
        /// popup.
        /// </summary>
        public void OnOK()
        {
            if (!_configParser.WriteValue(TELEMETRY_SECTION, TELEMETRY_KEY, _isTelemetryEnabled ? "1" : "0"))
            {
                (_viewModelServices as FMUControllers).ShowMessage(TextResources.TextResources.IDS_APP_SETTINGS_SAVE_FAILED);
            }
            _viewModelServices.GetStateManager().GoToState(_returnState);
        }

        public void OnCancel()
        {
            _viewModelServices.GetStateManager().GoToState(_returnState);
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
