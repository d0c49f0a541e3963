/*
 * Holds one device profile's capability settings as integers and strings. The full constructor
 * copies its arguments one by one and turns a comma-separated storage list into integers.
 */
using System;
using System.Collections.Generic;

namespace FMUDataModel
{
    public class PrinterProfileData
    {
        /// <summary>
        /// Leaves StorageIndex null, unlike the full constructor, which always creates the list.
        /// </summary>
        public PrinterProfileData()
        {
        }
        public PrinterProfileData(string deviceID, string strIndex, int snmpType, int fntNameIndex, int pclLst, int pclFntId, int prt9100, int psFntLst, int pclMcro, int dc200S, int ramDld, string mimicPath, int pclFmt16, string modelName4Profile, int supportifNoHDD)
        {

            DeviceID = deviceID;
            // For example, "2,4" gives [2, 4]. An empty or non-numeric piece, such as "" or "2,x",
            // makes Convert.ToInt32 throw FormatException, and a null strIndex throws
            // NullReferenceException.
            string[] sStorageList = strIndex.Split(',');

            StorageIndex = new List<int>();
            foreach (string str in sStorageList)
            {
                StorageIndex.Add(Convert.ToInt32(str));
            }
            SNMPSupportType = snmpType;
            FontNameIndex = fntNameIndex;
            PCLList = pclLst;
            PCLFontID = pclFntId;
            Port9100 = prt9100;
            PSFontList = psFntLst;
            PCLMacro = pclMcro;
            DC200Series = dc200S;
            RAMDownload = ramDld;
            Mimic = mimicPath;
            PCLFormat16 = pclFmt16;
            ModelNameFromProfile = modelName4Profile;
            SupportFlashIfNoHDD = supportifNoHDD;
        }

        /// <summary>
        /// Neither constructor sets DeviceDscrp or USBID, so both stay null until they are
        /// assigned.
        /// </summary>
        public string DeviceDscrp { get; set; }
        public string USBID { get; set; }
        public string DeviceID { get; set; }
        public List<int> StorageIndex { get; set; }
        public int SNMPSupportType { get; set; }
        public int FontNameIndex { get; set; }
        public int PCLList { get; set; }
        public int PCLMacro { get; set; }
        public int PCLFontID { get; set; }
        public int Port9100 { get; set; }
        public int PSFontList { get; set; }
        public int DC200Series { get; set; }
        public int RAMDownload { get; set; }
        public int PCLFormat16 { get; set; }
        public string Mimic { get; set; }
        public string ModelNameFromProfile { get; set; }
        public int SupportFlashIfNoHDD { get; set; }

    }
}
