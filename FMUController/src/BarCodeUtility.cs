/*
 * Installs, removes and test-prints a barcode feature by sending prepared printer files from the
 * working directory to a printer. It records which ports have the feature in the barcode data
 * store. Every operation first resolves the printer's port through BarcodeHelper (IP address for
 * network devices, port name otherwise) and stops on an empty port. Install records the port only
 * after a successful send, while Delete removes the record whatever the send result. TestPrint
 * depends on that record, not on querying the printer.
 */
using FMUDataModel;
using System.IO;  //File

namespace FMUController
{
    public class BarCodeUtility : IBarCodeUtility
    {
        /// <summary>
        /// Holds the ports where the barcode feature is recorded as installed. Install adds to it,
        /// Delete removes from it, and IsInstalled queries it.
        /// </summary>
        IBarcodeData _barCodeData;

        public BarCodeUtility()
        {
            _barCodeData = new BarcodeRegistryData();
        }

        /// <summary>
        /// Check if the barcode is installed on the printer
        /// </summary>
        public bool IsInstalled(PrinterData pPrinterData)
        {
            bool bRtnValue = false;

            // Get Printer port
            string sPrinterPortName = BarcodeHelper.GetDevicePrinterPort(pPrinterData);

            // GetDevicePrinterPort returns an empty string rather than null when no port exists,
            // so the length test covers the missing-port case.
            if (sPrinterPortName.Length > 0)
            {
                bRtnValue = _barCodeData.IsInstalled(sPrinterPortName);
            }

            return bRtnValue;
        }

        public bool Install(PrinterData pPrinterData)
        {
            bool bRtnValue = false;
            bool boNSeries = false;
            bool boDC200Series = false;
            bool bSuccess = false;

            // Get printer port
            string sPrinterPortName = BarcodeHelper.GetDevicePrinterPort(pPrinterData);

            if (sPrinterPortName.Length <= 0)
                return bSuccess;

            // Get the printer series number as either N-series or DC200 Series
            BarcodeHelper.Is_NSeries_DC200Series(pPrinterData, ref boNSeries, ref boDC200Series);

            // File names are resolved against the process's current working directory, so the
            // printer files must be present there.
            string sFilePath = Directory.GetCurrentDirectory();
            //printing PS files for activating Printer 
            int pdlType = 2;
            // With pdlType 2, a DC200-series printer gets XIBU_DC200.ps and any other printer gets
            // XIBU.ps.
            switch (pdlType)
            {
                case 2:
                    if (boDC200Series)
                    {
                        sFilePath += "\\" + "XIBU_DC200.ps";
                    }
                    else
                    {
                        sFilePath += "\\" + "XIBU.ps";
                    }
                    break;

                case 1:
                    if (boNSeries)
                    {
                        sFilePath += "\\" + "XIBU_DIMM_N.ps";
                    }
                    else
                    {
                        sFilePath += "\\" + "XIBU_DIMM.ps";
                    }
                    break;
            }

            // Job ID 0 is passed through and only used on the LPR route.
            bSuccess = BarcodeHelper.ProcessBarcodePrint(pPrinterData, sFilePath, 0);
            if (bSuccess == true)
            {
                // The port is recorded only when sending succeeded, so a failed send leaves
                // IsInstalled returning false.
                _barCodeData.AddDevice(sPrinterPortName);
                bRtnValue = true;
            }

            return bRtnValue;
        }

        public bool Delete(PrinterData pPrinterData)
        {
            bool bRtnValue = false;
            bool boNSeries = false;
            bool boDC200Series = false;
            string sPrinterPortName = "";

            // Get the printer port
            sPrinterPortName = BarcodeHelper.GetDevicePrinterPort(pPrinterData);

            if (sPrinterPortName.Length <= 0)
            {
                return false;
            }

            // Get the printer series number as either N-series or DC200 Series
            BarcodeHelper.Is_NSeries_DC200Series(pPrinterData, ref boNSeries, ref boDC200Series);

            string sFilePath = Directory.GetCurrentDirectory();
            //printing PS files for activating Printer 
            int pdlType = 2;
            switch (pdlType)
            {
                case 2:
                    if (boDC200Series)
                    {
                        sFilePath += "\\" + "deleteIBU_DC200.ps";
                    }
                    else
                    {
                        sFilePath += "\\" + "deleteIBU.ps";
                    }
                    break;
                case 1:
                    if (boNSeries)
                    {
                        sFilePath += "\\" + "deleteIBU_DIMM_N.ps";
                    }
                    else
                    {
                        sFilePath += "\\" + "deleteIBU_DIMM.ps";
                    }
                    break;
            }

            // The send result is not checked. The record is removed and true is returned even if
            // the removal file never reached the printer.
            BarcodeHelper.ProcessBarcodePrint(pPrinterData, sFilePath, 0);

            _barCodeData.RemoveDevice(sPrinterPortName);
            bRtnValue = true;

            return bRtnValue;
        }



        public bool TestPrint(PrinterData pPrinterData)
        {
            // Check if the barcode is installed
            if (IsInstalled(pPrinterData) == false)
            {
                Logger.Log("Barcode is not installed, hence TestPrint is not possible", Logger.Severity.Info, true);
                return false;
            }

            string sFilePath = Directory.GetCurrentDirectory();
            sFilePath += "\\" + @"TestIBU.prn";

            // The send result is ignored, so true means only that a test job was attempted.
            BarcodeHelper.ProcessBarcodePrint(pPrinterData, sFilePath, 0);

            return true;
        }
    }
}
