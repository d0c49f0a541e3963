/*
 * Reads feature switches from the injected config parser and picks a telemetry key from an
 * environment variable. Each flag is read by section and key, and only the exact text "1" counts
 * as true, so a missing value or a parser exception reads as false. The key comes from
 * xTelemetryMode, defaulting to prod. IsProductionTelemetry reuses that choice, so both properties
 * follow the environment at the moment they are read.
 */
using FMUDataModel;

namespace FMUController
{
    class AppSettings : IAppSettings
    {
        IConfigParser _parser;
        const string DEV_KEY = "<dev-instrumentation-key>";
        const string TEST_KEY = "<test-instrumentation-key>";
        const string PROD_KEY = "<prod-instrumentation-key>";
        public AppSettings(IConfigParser configParser)
        {
            _parser = configParser;
        }

        public bool IsBarcodeEnabled
        {
            get
            {
                return ReadBoolAppConfig("BarCode", "Enabled");
            }
        }

        public bool IsLogEnabled
        {
            get
            {
                return ReadBoolAppConfig("Log", "Enabled");
            }
        }

        public bool IsTelemetryEnabled
        {
            get
            {
                return ReadBoolAppConfig("Telemetry", "UserTelemetryOption");
            }
        }

        public bool IsProductionTelemetry
        {
            get
            {
                // TelemetryKey is recomputed from the environment on every read, so this compares
                // against the current variable value.
                if (TelemetryKey == PROD_KEY)
                    return true;
                return false;
            }
        }

        public string TelemetryKey
        {
            get
            {
                const string TELEMETRY_MODE_PROD = "prod";
                string telemetryMode = TELEMETRY_MODE_PROD;
                string telemetryKey = "";

                string userSetting = System.Environment.GetEnvironmentVariable("xTelemetryMode");
                // An unset variable becomes "prod", so the default result is PROD_KEY.
                userSetting = userSetting == null ? telemetryMode : userSetting;
                // The comparisons ignore case. A value outside dev, test and prod, e.g. "staging",
                // leaves the key empty, and IsProductionTelemetry is then false.
                if (string.Compare(userSetting.ToLower(), "dev", true) == 0)
                {
                    telemetryKey = DEV_KEY;
                }
                else if (string.Compare(userSetting.ToLower(), "test", true) == 0)
                {
                    telemetryKey = TEST_KEY;
                }
                else if (string.Compare(userSetting.ToLower(), TELEMETRY_MODE_PROD, true) == 0)
                {
                    telemetryKey = PROD_KEY;
                }
                return telemetryKey;
            }
        }

        private bool ReadBoolAppConfig(string header, string key)
        {
            string result = ReadAppConfig(header, key);
            // Only the exact string "1" is true; "true", "yes" or " 1" all give false.
            if (result == "1")
                return true;
            return false;
        }

        private string ReadAppConfig(string header,string key)
        {
            string value = "";
            try
            {
                value = _parser.GetValue(header, key, "");
            }
            catch
            {
                value = "";
            }
            return value;
        }
    }
}
