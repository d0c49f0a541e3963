using FMUDataModel;

namespace FMUController
{
    /// <summary>
    /// Installs, removes and test prints the barcode utility on a printer.
    /// </summary>
    public interface IBarCodeUtility
    {
        bool IsInstalled(PrinterData pPrinterData);
        bool Install(PrinterData pPrinterData);
        bool Delete(PrinterData pPrinterData);
        bool TestPrint(PrinterData pPrinterData);
    }
}
