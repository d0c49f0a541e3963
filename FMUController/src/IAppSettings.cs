namespace FMUController
{
    /// <summary>
    /// The application's switches, read from XPntStrPrfl.ini.
    /// </summary>
    public interface IAppSettings
    {
        bool IsBarcodeEnabled { get; }
        bool IsLogEnabled { get; }
        bool IsTelemetryEnabled { get; }
        string TelemetryKey { get; }
    }
}
