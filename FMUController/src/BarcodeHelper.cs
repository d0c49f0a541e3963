/*
 * Static helpers shared by the barcode utility: resolve a printer's address, send a file to it,
 * and read series flags from its profile. A connectivity value of 2 marks a network device. For
 * such a device the IP address serves both as the stored port identity and as the send
 * destination. Other devices use the port name and are printed through the spooler queue.
 */
using System;
using FMUDataModel;

namespace FMUController
{
    class BarcodeHelper
    {
        #region Public methods

        public static string GetDevicePrinterPort(PrinterData pPrinterData)
        {
            string sPrinterPortName = "";

            // Connectivity 2 selects the IP address; any other value uses the stored port name.
            if (pPrinterData.nConnectivity == 2)
            {
                sPrinterPortName = pPrinterData.IPAddress;  // Network Device
            }
            else
            {
                sPrinterPortName = pPrinterData.sPrinterPortName;   // Non-Network Device, USB etc.
            }

            // Null is normalised to an empty string and logged, so callers need only check the
            // length.
            if (sPrinterPortName == null || sPrinterPortName.Length == 0)
            {
                sPrinterPortName = "";
                Logger.Log("Empty Port name found!!!", Logger.Severity.Major, true);
            }

            return sPrinterPortName;
        }


        public static bool ProcessBarcodePrint(PrinterData pPrinterData, string path, int JobID)
        {
            bool bReturnValue = true;
            int nSocketFD = 0;

            try
            {

                // Network devices use raw port 9100 when lPort9100 is 1, and otherwise LPR with
                // the queue name "XIBU" and the caller's job ID.
                if (pPrinterData.nConnectivity == 2)
                {
                    // Network Device

                    if (pPrinterData.lPort9100 == 1)
                    {
                        nSocketFD = SendToPrinter.Port9100Print(pPrinterData.IPAddress, path);
                    }
                    else
                    {
                        nSocketFD = SendToPrinter.LPRPrint(pPrinterData.IPAddress, path, "XIBU", JobID);
                    }
                    // A socket descriptor above zero counts as success; zero or negative is logged
                    // and gives false.
                    if (nSocketFD > 0)
                    {
                        bReturnValue = true;
                    }
                    else
                    {
                        Logger.Log("ProcessBarcodePrint: Failed sending job", Logger.Severity.Major, true);
                        bReturnValue = false;
                    }
                }
                else
                {
                    // It is Non-Network printer, hence need to send job through spooler
                    Logger.Log("It is Non-Network printer, hence sending job through spooler", Logger.Severity.Info, true);

                    bReturnValue = SendToPrinter.SendBySpooler(pPrinterData.PrinterQueueName, path);
                }
            }
            catch (Exception e)
            {
                Logger.Log(e, true);
                bReturnValue = false;
            }
            return bReturnValue;
        }

        public static void Is_NSeries_DC200Series(PrinterData pPrinterData, ref bool bIsNSeries, ref bool bDC200Series)
        {
            // The profile is looked up by the printer's SysObjId. A PCLList of 1 marks N-series
            // and a DC200Series of 1 marks DC200; any other value clears the flag, so both ref
            // flags are always overwritten.
            IPrinterProfileInfo profileInfo = new PrinterProfileDictionary();
            var objPrinterProfileData = profileInfo.GetData(pPrinterData.SysObjId);

            if (objPrinterProfileData.PCLList == 1)
                bIsNSeries = true;
            else
                bIsNSeries = false;

            if (objPrinterProfileData.DC200Series == 1)
                bDC200Series = true;
            else
                bDC200Series = false;
        }
        #endregion Public methods
    }
}
