using System.Collections.Generic;
using FMUDataModel;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;

namespace FMUController
{
    /// <summary>
    /// Usage events sent to Application Insights. Nothing is sent unless the user's telemetry
    /// option is on; the setting is read again for every event.
    /// </summary>
    public class Telemetry
    {
        /// <summary>
        /// The instance is built once with the default configuration; other settings or a different
        /// configuration can be passed through the internal constructor.
        /// </summary>
        private static readonly Telemetry _instance = new Telemetry(new AppSettings(new ConfigParser()), TelemetryConfiguration.CreateDefault());

        private readonly IAppSettings _appSettings;
        private readonly TelemetryConfiguration _configuration;
        private TelemetryClient _client;

        internal Telemetry(IAppSettings appSettings, TelemetryConfiguration configuration)
        {
            _appSettings = appSettings;
            _configuration = configuration;
        }

        public static Telemetry Instance
        {
            get
            {
                return _instance;
            }
        }

        public void TrackRunEvent()
        {
            Track("Run", new Dictionary<string, string>());
        }

        public void TrackInstallEvent(bool success, string modelName, string name, string code, string pdl)
        {
            Track("Install", new Dictionary<string, string>
            {
                { "Success", success.ToString() },
                { "Model", modelName },
                { "Name", name },
                { "Code", code },
                { "PDL", pdl }
            });
        }

        private void Track(string eventName, Dictionary<string, string> properties)
        {
            if (!_appSettings.IsTelemetryEnabled)
            {
                return;
            }
            lock (this)
            {
                if (_client == null)
                {
                    // The key is read only when the client is first created, so later key changes
                    // apply only in a new process.
                    _configuration.InstrumentationKey = _appSettings.TelemetryKey;
                    _client = new TelemetryClient(_configuration);
                }
                _client.TrackEvent(eventName, properties);
                // Flushing after each event sends it at once instead of waiting for a batch, and
                // it happens while the lock is held.
                _client.Flush();
            }
        }
    }
}
