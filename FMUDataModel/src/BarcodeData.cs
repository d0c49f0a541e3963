using System;
using System.Collections.Generic;

namespace FMUDataModel
{
    /// <summary>
    /// Keeps the device list in memory, read once from Barcode.dat when constructed; changes reach
    /// the file only through Flush, which the finalizer also calls.
    /// </summary>
    public class BarcodeData : IBarcodeData
    {
        private IPersistentStore<List<string>> _persistent;
        private List<string> _barCodeList;
        
        public BarcodeData()
        {
            _persistent = new PersistentStore<List<string>>();
            _barCodeList = new List<string>();
            // FileName has to be set before Read, which runs right after it.
            _persistent.FileName = "Barcode.dat";
            List<string> barcodeList = new List<string>();
            barcodeList = _persistent.Read();
            // A null read keeps the empty list, so a missing or unreadable file starts with no
            // devices.
            if(null != barcodeList)
            {
                _barCodeList = barcodeList;
            }
        }
        /// <summary>
        /// This is the destructor.
        /// </summary>
        ~BarcodeData()
        {
            Flush();
        }

        /// <summary>
        /// This void method is used to flush unsaved data to file.
        /// </summary>
        public void Flush()
        {
            _persistent.Write(_barCodeList);
        }
        
        /// <summary>
        ///  This method used to add the device entry to the file
        /// </summary>
        public bool AddDevice(string deviceIP)
        {
            bool result = true;
            try
            {
                if(null != _barCodeList)
                {
                    // Duplicates are not checked, so the same device can be listed more than once.
                    _barCodeList.Add(deviceIP); 
                }
            }
            catch(Exception exception)
            {
                Logger.Log(exception, true, 0);
                result = false;
            }
            return result;
        }
        /// <summary>
        ///  This fucntion checks for the device entry of the file and returns the boolean value based on its existance.
        /// </summary>
        public bool IsInstalled(string deviceIP)
        {
            bool result = false;
            try
            {
                if(null != _barCodeList)
                {
                    if(_barCodeList.Contains(deviceIP))
                    {
                        result = true;
                    }
                }
            }
            catch(Exception exception)
            {
                Logger.Log(exception, true, 0);
                result = false;
            }
            return result;
        }
        /// <summary>
        ///  This method removes the device entry from the file and returns the boolean value representing success or failure of the processs.
        /// </summary>
        public bool RemoveDevice(string deviceIP)
        {
            bool result = false;
            try
            {
                if(null != _barCodeList)
                {
                    // Remove drops only the first match and still reports true when the device was
                    // not listed.
                    _barCodeList.Remove(deviceIP); 
                    result = true;
                }
            }
            catch(Exception exception)
            {
                Logger.Log(exception, true, 0);
                result = false;
            }
            return result;
        }
    }
}
