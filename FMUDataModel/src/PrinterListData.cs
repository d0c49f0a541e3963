/*
 * A serializable list of printers, searched linearly by IP address. The first entry whose
 * IPAddress equals the key wins, and the font-list update goes through that lookup.
 */
using System;
using System.Collections.Generic;

namespace FMUDataModel
{
    [Serializable]
    public class PrinterListData : List<PrinterData>
    {
        public PrinterData GetPrinterData(string ipAddress)
        {
            try
            {
                foreach (PrinterData p in this)
                {
                    // A null IPAddress on an earlier entry throws here. The catch then logs it and
                    // returns null, even if a matching printer comes later in the list.
                    if (p.IPAddress.Equals(ipAddress))
                    {
                        return p;
                    }

                }
                return null;

            }
            catch (Exception ex)
            {
                Logger.Log(ex, true, 0);
                return null;
            }
        }

        public void UpdateFontListInPrinterData(string pIPAddress, FontListData pFontlist)
        {
            try
            {
                PrinterData pData = GetPrinterData(pIPAddress); ;
                if (pData != null)
                {
                    // Replaces the reference only; no PropertyChanged event is raised for it.
                    pData.FontList = pFontlist;    

                }

            }
            catch (Exception ex)
            {
                Logger.Log(ex, true, 0);
            }
        }

    }
}
