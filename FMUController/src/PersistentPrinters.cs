using FMUDataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using CommInterop;

namespace FMUController
{
    /// <summary>
    /// The list is loaded from PersistentPrinters.dat at construction, pruned of unreachable
    /// printers, and written back in Dispose. The finalizer also calls Dispose, so an instance that
    /// is never disposed still saves.
    /// </summary>
    class PersistentPrinters : IDisposable, IPersistentPrinters
    {
        IPersistentStore<PrinterListData> _persistent;
        PrinterListData _printerListData;

        public PersistentPrinters()
        {
            _persistent = new PersistentStore<PrinterListData>();
            _persistent.FileName = "PersistentPrinters.dat";
            _printerListData = new PrinterListData();

            var readData = _persistent.Read();
            // A null read keeps the empty list, so the pruning below always has a list to walk.
            if (readData != null) _printerListData = readData;
            VerifyAddedPrinters();
        }

        ~PersistentPrinters()
        {
            Dispose();
        }

        void VerifyAddedPrinters()
        {
            if (_printerListData != null)
            {
                // Check if the added printer exists in the current subnet
                // If it does not exist then remove from persistent printers
                for (int i = 0; i < _printerListData.Count; i++)
                {
                    var pd = _printerListData[i];
                    // A new DeviceDiscoveryClr is created for each entry, and every failed check
                    // drops that printer.
                    if (new DeviceDiscoveryClr().VerifyPrinterIP(pd.IPAddress) == false)
                    {
                        // Delete from added printers
                        Logger.Log(pd.IPAddress+"This printer can't be traced, hence removing from Persistent Printer list", Logger.Severity.Info, true);
                        _printerListData.RemoveAt(i);
                        // Step back after RemoveAt so the entry that shifted into slot i is
                        // checked next.
                        i--;
                    }
                }
            }
        }

        public bool AddPrinter(ref PrinterData pPrinter)
        {
            // No need to check duplicate PrinterData.MacAddress because user can have new device with same IP address
            // Check duplicate PrinterData.IPAddress
            foreach (var item in _printerListData)
            {
                // A duplicate is an exact, case-sensitive match on the IP string. A duplicate
                // returns false and the list is unchanged.
                if (item.IPAddress.Equals(pPrinter.IPAddress))
                {
                    Logger.Log("Trying to add the duplicate printer", Logger.Severity.Info, true);
                    return false;
                }
            }
            _printerListData.Add(pPrinter);
            return true;
        }

        public PrinterListData GetPersistentPrinterList()
        {
            return _printerListData;
        }

        public bool RemovePrinter(ref PrinterData printer)
        {
            _printerListData.Remove(printer);
            // Returns true whether or not the printer was in the list.
            return true;
        }

        /// <summary>
        /// This function is used to update the PrinterData.PrinterFontList only
        /// </summary>
        public void UpdateFontListData(string pIPAddress, FontListData pFontList)
        {
            _printerListData.UpdateFontListInPrinterData(pIPAddress, pFontList);
        }

        public void Dispose()
        {
            // Nothing is saved before this runs, so changes are lost if the process ends before
            // Dispose or finalization.
            _persistent.Write(_printerListData);
            // Saved once: the finalizer must not write this list again over a newer one.
            GC.SuppressFinalize(this);
        }
    }
}
