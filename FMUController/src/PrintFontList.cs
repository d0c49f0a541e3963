/*
 * Prints a printer's font list by sending a prepared PostScript file from the working directory.
 * The locale's paper type picks the letter or A4 variant. The profile decides between the PS font
 * lists and the PCL-only list. Network printers get the file over port 9100 or LPR; others get it
 * through the spooler queue.
 */
using System;
using System.IO;
using FMUDataModel;

namespace FMUController
{
    public class PrintFontList
    {
        public void PrintPSFontList(ref PrinterProfileData pPrinterProfileData, PrinterData pPrinterData)
        {
            byte[] PaperType = new byte[10];
            Int32 nJobID = 0;

            // A zero return means no paper type was obtained, and nothing is printed. Only the
            // first byte of the buffer is used.
            if (LocaleData.GetLocalePaperTypes(ref PaperType) == 0)
                return;

            int PaperTypeValue = PaperType[0];
            string sFilePath = Directory.GetCurrentDirectory();

            // Print PS FontList
            if (pPrinterProfileData.PSFontList == 1)
            {
                if (PaperTypeValue == 1)   // Letter
                {
                    // A PCLMacro value of 2 selects fontlist_letter.ps; any other value selects
                    // the Discovery variant.
                    if (pPrinterProfileData.PCLMacro != 2)
                    {
                        sFilePath += "\\" + "fontlist_Discovery_letter" + ".ps";
                    }
                    else
                    {
                        sFilePath += "\\" + "fontlist_letter" + ".ps";
                    }
                }
                else   // A4, and every other paper size
                {
                    // Same PCLMacro rule for A4: 2 gives fontlist_a4.ps, otherwise
                    // fontlist_Discovery_a4.ps.
                    if (pPrinterProfileData.PCLMacro != 2)
                    {
                        sFilePath += "\\" + "fontlist_Discovery_a4" + ".ps";
                    }
                    else
                    {
                        sFilePath += "\\" + "fontlist_a4" + ".ps";
                    }

                }
            }
            else
            {   // Print PCL FontList and nothing else will work on this printer
                // When PSFontList is not 1, this single file is used whatever the paper type.
                sFilePath += "\\" + "Ph_FontList" + ".ps";
            }

            // Connection type is Network
            if (pPrinterData.nConnectivity == 2)
            {
                Int32 nSocketFD = 0;

                if (pPrinterData.lPort9100 == 1)
                {
                    nSocketFD = SendToPrinter.Port9100Print(pPrinterData.IPAddress, sFilePath);
                }
                else
                {
                    // LPR sends with the queue name "FMU" and job ID 0.
                    nSocketFD = SendToPrinter.LPRPrint(pPrinterData.IPAddress, sFilePath, "FMU", nJobID);
                }

                // Only a negative result is logged as an error; zero passes through silently.
                if (nSocketFD < 0)
                {
                    Logger.Log("Error in Printing PS/PCL FontList", Logger.Severity.Major, true);
                    return;
                }
            }
            else
            {
                Logger.Log("Print PS/PCL FontList. It is not network printer hence using Spooler", Logger.Severity.Info, true);
                // The spooler result is not checked, and the method returns nothing, so callers
                // cannot tell whether printing succeeded.
                SendToPrinter.SendBySpooler(pPrinterData.PrinterQueueName, sFilePath);
            }

            return;
        }
    }
}
