namespace FMUDataModel
{
    /// <summary>
    /// Keeps the devices on which the barcode utility is installed.
    /// </summary>
    public interface IBarcodeData
    {
        bool AddDevice(string deviceIP);
        bool IsInstalled(string deviceIP);
        bool RemoveDevice(string deviceIP);
        void Flush();
    }
}
