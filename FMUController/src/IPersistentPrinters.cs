using FMUDataModel;

namespace FMUController
{
    /// <summary>
    /// The user's saved printer list.
    /// </summary>
    public interface IPersistentPrinters
    {
        PrinterListData GetPersistentPrinterList();
        bool AddPrinter(ref PrinterData pPrinter);
        void UpdateFontListData(string pIPAddress, FontListData pFontList);
    }
}
