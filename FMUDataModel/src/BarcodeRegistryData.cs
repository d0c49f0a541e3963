using System;
using Microsoft.Win32;

namespace FMUDataModel
{
    /// <summary>
    /// Keeps one key per device under the current user's hive, named from the device IP; nothing is
    /// cached, so Flush has nothing to write.
    /// </summary>
    public class BarcodeRegistryData : IBarcodeData
    {
        
        /// <summary>
        ///  This method used to add the device entry to the registry
        /// </summary>
        public bool AddDevice(string deviceIP)
        {
            bool result = false;
            try
            {
                string regPath = "Software\\Obrefen\\CentreWare BCPS\\IP_" + deviceIP;
                // CreateSubKey opens the key if it already exists, so adding a device again
                // overwrites both values instead of failing.
                RegistryKey bcpsRegistryKey = Registry.CurrentUser.CreateSubKey(regPath);
                if(null != bcpsRegistryKey)
                {
                    bcpsRegistryKey.SetValue("IBU_Installed", "1");
                    bcpsRegistryKey.SetValue("IP_Address", deviceIP);
                    bcpsRegistryKey.Close();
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
        /// <summary>
        /// This void method is used to flush unsaved data to registry.
        /// </summary>
        public void Flush()
        {
        }
        /// <summary>
        ///  This method checks for the device entry in the registry and returns boolean value based on its existance.
        /// </summary>
        public bool IsInstalled(string deviceIP)
        {
            bool result = false;
            try
            {
                string regPath = "Software\\Obrefen\\CentreWare BCPS\\IP_" + deviceIP;
                RegistryKey bcpsRegistryKey = Registry.CurrentUser.OpenSubKey(regPath);
                if(null != bcpsRegistryKey)
                {
                    Object regInstallState = bcpsRegistryKey.GetValue("IBU_Installed");
                    Object regIpAddress = bcpsRegistryKey.GetValue("IP_Address");
                    // A device counts as installed only when both values exist, the stored IP
                    // equals the one asked for, and the state value is "1".
                    if(null != regInstallState && null != regIpAddress)
                    {
                        //Convert to string , this helps to avoid any implementation problem if object is changed in (current/future)
                        string installState = regInstallState as string;
                        // A stored IP that is not a string makes this cast throw, and the catch
                        // turns that into false.
                        if(((string)regIpAddress).Equals(deviceIP))
                        {
                            if(installState.Equals("1"))
                            {
                                result = true;
                            }
                        }
                    }
                    bcpsRegistryKey.Close();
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
        ///  This method removes the device entry from the registry and returns the boolean value representing success or failure of the processs.
        /// </summary>
        public bool RemoveDevice(string deviceIP)
        {
            bool result = false;
            try
            {
                string regPath = "Software\\Obrefen\\CentreWare BCPS\\IP_" + deviceIP;
                // DeleteSubKeyTree throws when the key does not exist, so removing an unknown
                // device is logged and returns false.
                Registry.CurrentUser.DeleteSubKeyTree(regPath);
                result = true;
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
