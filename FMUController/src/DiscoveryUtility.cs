/*
 * Finds printers through a native discovery wrapper and turns each reported device into a
 * PrinterData entry. A caller first subscribes with EventHandleMethods and then starts a search
 * with either DiscoverPrinters overload; the wrapper calls DiscoveryCallback once for each device
 * and once more on completion. A device is kept only when its SysObjId is a key in the profile
 * dictionary; its capability flags come from model-name rules and profile values. Kept printers
 * are added to a shared list and passed to the DiscoveredDevice handlers. IsDiscoveringPrinters,
 * the current wrapper and the worker thread are shared by starting, stopping and manual addition.
 */
namespace FMUController
{
    using System;
    using System.Collections.Generic;
    using CommInterop;
    using FMUDataModel;
    using System.Threading;

    /// <summary>
    /// Provide discovery utilities of printers through network
    /// </summary>
    public class DiscoveryUtility : IDiscoverPrinters, IDisposable
    {
        #region Member variables

        /// <summary>
        /// Raised from DiscoveryCallback with the finished PrinterData as its argument.
        /// </summary>
        private event EventHandler<object> DiscoveredDevice;
        /// <summary>
        /// Raised with EventArgs.Empty when the wrapper reports DISCOVERY_COMPLETE.
        /// </summary>
        private event EventHandler<object> PrinterDiscoveryComplete;

        /// <summary>
        /// Replaced by a new instance when a discovery starts while none is running; AddPrinter
        /// also uses it to verify an IP address.
        /// </summary>
        private DeviceDiscoveryClr _deviceDiscoveryClr;
        /// <summary>
        /// Grows with every accepted printer across discoveries, because nothing here clears it.
        /// </summary>
        private PrinterListData _listPrinterData;
        /// <summary>
        /// Keyed by SysObjId; DiscoveryCallback and AddPrinter both drop a device whose id is not a
        /// key.
        /// </summary>
        private PrinterProfileDictionary _dictPrinterProfileData;
        /// <summary>
        /// Holds only the latest worker thread started by a DiscoverPrinters overload, so that
        /// StopPrinterDiscovery can end it.
        /// </summary>
        private Thread _discoveryThread;

        #endregion Member variables

        #region Construction/destruction

        /// <summary>
        /// Constructor of class
        /// </summary>
        public DiscoveryUtility()
            : this(false)
        {
            //Do nothing
        }

        /// <summary>
        /// Constructor of class
        /// </summary>
        /// <param name="AutoExtendSearch">Auto extend search</param>
        public DiscoveryUtility(bool AutoExtendSearch)
        {
            // Auto extension is read only by DiscoverPrinters().
            AutoExtendNetworkSearch = AutoExtendSearch;
            // The wrapper is created here, so AddPrinter can run before any discovery has started.
            _dictPrinterProfileData = new PrinterProfileDictionary();
            _listPrinterData = new PrinterListData();
            _deviceDiscoveryClr = new DeviceDiscoveryClr();
        }

        #endregion Construction/destruction

        #region Properties

        /// <summary>
        /// Represent state whether currently doing discovery
        /// </summary>
        public bool IsDiscoveringPrinters
        {
            // Set to true at the end of both DiscoverPrinters overloads, and set back to false by
            // the completion callback or by StopPrinterDiscovery.
            get;
            private set;
        }

        /// <summary>
        /// Represent state whether to extend network search
        /// </summary>
        public bool AutoExtendNetworkSearch
        {
            get;
            set;
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Assign event handlers to request discovery of single printer and the completion of the discovery
        /// </summary>
        /// <param name="singleDeviceDiscoverEvent">Event to be triggered on discovery of single printer.</param>
        /// <param name="discoveryCompleteEvent">Event to be triggered when completed printer discovery.</param>
        public void EventHandleMethods(EventHandler<object> singleDeviceDiscoverEvent, EventHandler<object> discoveryCompleteEvent)
        {
            // Handlers are added with +=, so repeated calls stack up, and a handler added twice
            // runs twice.
            this.DiscoveredDevice += singleDeviceDiscoverEvent;
            this.PrinterDiscoveryComplete += discoveryCompleteEvent;
        }

        /// <summary>
        /// CLR wrapper of Callback function for discovery of one printer
        /// </summary>
        /// <param name="eType">Callback type</param>
        /// <param name="oDeviceFound">Device Found</param>
        /// <param name="pVoid">Pointer to unmanaged memory</param>
        public void DiscoveryCallback(DeviceDiscoveryClr.DiscoveryCallbackTypeClr eType, PrintingDeviceClr oDeviceFound, IntPtr pVoid)
        {
            // The completion case is tested first, so a completion callback never reads
            // oDeviceFound.
            if (eType == DeviceDiscoveryClr.DiscoveryCallbackTypeClr.DISCOVERY_COMPLETE)
            {
                // Cleared before the handlers run, so a handler that starts a new discovery gets a
                // fresh wrapper.
                this.IsDiscoveringPrinters = false;

                // The null check prevents a NullReferenceException when no handler is subscribed.
                if (this.PrinterDiscoveryComplete != null)
                {
                    this.PrinterDiscoveryComplete(this, EventArgs.Empty);
                }
            }
            else if (oDeviceFound.IsNotNull())
            {
                // Loads the detailed data before any reads, so that IsPrinterDetailsAvailable in
                // SetPrinterDetailsInfo can report it.
                oDeviceFound.GetDetailedPrinterInfo();

                string strIPAddress;
                // A USB device has no network address, so the literal "USB" is stored in IPAddress
                // in its place.
                if (oDeviceFound.GetMethodOfDiscovery() == PrintingDeviceClr.DiscoveryTypesClr.DT_USB)
                {
                    strIPAddress = "USB";
                }
                else
                {
                    strIPAddress = oDeviceFound.GetIPAddress();
                }

                string strName = oDeviceFound.GetName();
                string strProduct = oDeviceFound.GetProduct();
                string strSysObjID = oDeviceFound.GetSysObjId();
                bool bIsObrefenDevice = oDeviceFound.GetIsObrefenDevice();

                PrinterProfileData profileData;
                // Unknown devices are dropped here before any PrinterData is built, so no event is
                // raised for them.
                if (!_dictPrinterProfileData.TryGetValue(strSysObjID, out profileData))
                {
                    return;
                }

                PrinterData printer = new PrinterData();
                printer.PrinterQueueName = strName;
                printer.ModelName = strProduct;
                printer.SysObjId = strSysObjID;
                printer.IPAddress = strIPAddress;

                // The order matters: the model rules read ModelName while it still holds the
                // product name reported by the device, and FillMissingValues may replace it
                // afterwards.
                this.SetPrinterDetailsInfo(oDeviceFound, ref printer);
                this.FillMissingValues(ref printer);

                // The printer is added before the event fires, so a handler that calls
                // GetDiscoveredPrinterList already sees it.
                this._listPrinterData.Add(printer);

                if (this.DiscoveredDevice != null)
                {
                    this.DiscoveredDevice(this, printer);
                }
            }
        }

        /// <summary>
        /// Copies the per-model profile values onto the printer; if the SysObjId has no entry, the
        /// printer is returned unchanged.
        /// </summary>
        private void FillMissingValues(ref PrinterData printer)
        {
            PrinterProfileData profileData;
            if (!_dictPrinterProfileData.TryGetValue(printer.SysObjId, out profileData))
            {
                return;
            }

            printer.nNameIndex = profileData.FontNameIndex;
            printer.nPCLList = profileData.PCLList;
            printer.PCLFontID = profileData.PCLFontID;
            printer.lPort9100 = profileData.Port9100;
            printer.MimicPath = profileData.Mimic;
            printer.PCLMacro = profileData.PCLMacro;
            printer.nConnectivity = 2;
            printer.PCLFormat16Support = Convert.ToBoolean(profileData.PCLFormat16);
            printer.SupportFlashIfNoHDD = profileData.SupportFlashIfNoHDD;
            printer.nRAMDownload = profileData.RAMDownload;

            // use the model name from profile data when one is given there
            string cptPhrase = "0";
            // The profile name is used only when it is longer than one character and not "0": "0"
            // fails, a one-character name such as "7" fails, and "C610" is taken.
            if (profileData.ModelNameFromProfile.Length > cptPhrase.Length && profileData.ModelNameFromProfile.CompareTo(cptPhrase) != 0)
            {
                printer.ModelName = profileData.ModelNameFromProfile;
            }
        }

        /// <summary>
        /// Discover Printers
        /// </summary>
        public void DiscoverPrinters()
        {
            // A new wrapper is created only when idle; during a running discovery the existing
            // instance is initialized and started again.
            if (!IsDiscoveringPrinters)
            {
                _deviceDiscoveryClr = null;
                _deviceDiscoveryClr = new DeviceDiscoveryClr();
            }

            // The search uses SNMP broadcast only, a default ModelsToDiscoverClr and the
            // PostScript PDL; "public" is passed as the community string.
            List<PrintingDeviceClr.DiscoveryTypesClr> enumListDiscoveryType = new List<PrintingDeviceClr.DiscoveryTypesClr>();
            enumListDiscoveryType.Add(PrintingDeviceClr.DiscoveryTypesClr.DT_SNMPBroadcast);
            ModelsToDiscoverClr printerModels = new ModelsToDiscoverClr();
            string strCommString = "public";
            PrintingDeviceClr.PDLsClr pdlTypeToDiscover = PrintingDeviceClr.PDLsClr.PDL_PS;
            // DiscoveryCallback is registered here, so every result and the completion notice come
            // back through it.
            _deviceDiscoveryClr.InitializeClr(this.DiscoveryCallback, enumListDiscoveryType, printerModels, strCommString, pdlTypeToDiscover);
            _deviceDiscoveryClr.StartDiscovery();

            if (this.AutoExtendNetworkSearch)
            {
                // The extended search runs on its own thread, so this method returns at once; the
                // reference is kept for StopPrinterDiscovery.
                _discoveryThread = new Thread(() =>
                {
                    this._deviceDiscoveryClr.ExtendSearchAutomaticallyClr();
                });

                _discoveryThread.Start();
            }

            this.IsDiscoveringPrinters = true;
        }

        /// <summary>
        /// Discover Printers in specific network
        /// </summary>
        /// <param name="strSubnet">sub net mask Ex : 255.255.248.0</param>
        /// <param name="strGateway">gate way address Ex : 203.0.113.1</param>
        public void DiscoverPrinters(string strSubnet, string strGateway)
        {
            // Unlike the parameterless overload, this one never calls StartDiscovery, so the
            // subnet sweep on the worker thread is the only search that runs.
            if (!IsDiscoveringPrinters)
            {
                _deviceDiscoveryClr = null;
                _deviceDiscoveryClr = new DeviceDiscoveryClr();
            }

            List<PrintingDeviceClr.DiscoveryTypesClr> enumListDiscoveryType = new List<PrintingDeviceClr.DiscoveryTypesClr>();
            enumListDiscoveryType.Add(PrintingDeviceClr.DiscoveryTypesClr.DT_SNMPBroadcast);
            ModelsToDiscoverClr printerModels = new ModelsToDiscoverClr();
            string strCommString = "public";
            PrintingDeviceClr.PDLsClr pdlTypeToDiscover = PrintingDeviceClr.PDLsClr.PDL_PS;
            _deviceDiscoveryClr.InitializeClr(this.DiscoveryCallback, enumListDiscoveryType, printerModels, strCommString, pdlTypeToDiscover);

            _discoveryThread = new Thread(() =>
            {
                // The subnet and gateway are captured by the lambda and passed on unchanged.
                this._deviceDiscoveryClr.ExtendSearchToNetworkClr(strSubnet, strGateway);
            });

            _discoveryThread.Start();

            this.IsDiscoveringPrinters = true;
        }

        /// <summary>
        /// Does manual printer addition
        /// </summary>
        /// <param name="strIPAddress">Printer IP address</param>
        /// <param name="printer">Newly discoverd printer</param>
        /// <returns>True if the device found, false otherwise</returns>
        public bool AddPrinter(string strIPAddress, ref PrinterData printer)
        {
            // An empty device object that VerifyPrinterIP fills when it returns true.
            PrintingDeviceClr oDeviceFound = new PrintingDeviceClr();
            bool bDeviceFound = false;

            bDeviceFound = _deviceDiscoveryClr.VerifyPrinterIP(strIPAddress, oDeviceFound);

            if (bDeviceFound)
            {
                string strName = oDeviceFound.GetName();
                string strProduct = oDeviceFound.GetProduct();
                string strSysObjID = oDeviceFound.GetSysObjId();
                bool bIsObrefenDevice = oDeviceFound.GetIsObrefenDevice();

                PrinterProfileData profileData;
                if (!_dictPrinterProfileData.TryGetValue(strSysObjID, out profileData))
                {
                    // The method returns false even though the device answered, and the caller's
                    // printer is left as it was passed in.
                    return false;
                }

                // A new object replaces the caller's printer only on success; IPAddress is the
                // string that was passed in, not one read from the device.
                printer = new PrinterData();
                printer.PrinterQueueName = strName;
                printer.ModelName = strProduct;
                printer.SysObjId = strSysObjID;
                printer.IPAddress = strIPAddress;

                // Detailed data is loaded only after the basic fields are read; it is needed
                // before SetPrinterDetailsInfo runs.
                oDeviceFound.GetDetailedPrinterInfo();

                this.SetPrinterDetailsInfo(oDeviceFound, ref printer);
                this.FillMissingValues(ref printer);
            }
            return bDeviceFound;
        }

        /// <summary>
        /// Sets the support flags from the device, then applies model-specific overrides that are
        /// matched by substring in ModelName.
        /// </summary>
        private void SetPrinterDetailsInfo(PrintingDeviceClr oDeviceFound, ref PrinterData printer)
        {
            if (oDeviceFound.IsPrinterDetailsAvailable())
            {
                printer.PSSupport = oDeviceFound.GetPSSupport();
                printer.PCLSupport = oDeviceFound.GetPCLSupport();
                printer.XPSSupport = oDeviceFound.GetXPSSupport();
                printer.RAMSupport = oDeviceFound.GetRAMDiskSupport();
                printer.HDDSupport = oDeviceFound.GetHDDSupport();
                printer.FlashSupport = oDeviceFound.GetFlashSupport();

                // With neither HDD nor flash, PS and PCL are both turned off whatever the device
                // reported.
                if (!printer.HDDSupport && !printer.FlashSupport)
                {
                    printer.PSSupport = false;
                    printer.PCLSupport = false;
                }

                // This is a substring test, so "C600n" also matches C600. For these models
                // HDDSupport is taken from GetHDDIndexFound instead. For example, with no HDD or
                // flash but an HDD index found, HDDSupport becomes true while PS and PCL stay off
                // from the step above.
                if (printer.ModelName.IndexOf("B7030") > -1 ||
                    printer.ModelName.IndexOf("B7035") > -1 ||
                    printer.ModelName.IndexOf("B7025") > -1 ||
                    printer.ModelName.IndexOf("C400") > -1 ||
                    printer.ModelName.IndexOf("C405") > -1 ||
                    printer.ModelName.IndexOf("B7025") > -1 ||
                    printer.ModelName.IndexOf("C500") > -1 ||
                    printer.ModelName.IndexOf("C505") > -1 ||
                    printer.ModelName.IndexOf("C600") > -1 ||
                    printer.ModelName.IndexOf("C605") > -1 ||
                    printer.ModelName.IndexOf("B605") > -1 ||
                    printer.ModelName.IndexOf("B610") > -1 ||
                    printer.ModelName.IndexOf("B615") > -1 ||
                    printer.ModelName.IndexOf("B600") > -1 ||
                    printer.ModelName.IndexOf("C7000") > -1 ||
                    printer.ModelName.IndexOf("C7020") > -1 ||
                    printer.ModelName.IndexOf("C7025") > -1 ||
                    printer.ModelName.IndexOf("C7035") > -1 ||
                    printer.ModelName.IndexOf("C8000") > -1 ||
                    printer.ModelName.IndexOf("C9000") > -1)
                {
                    printer.HDDSupport = oDeviceFound.GetHDDIndexFound();
                    if (!printer.HDDSupport)
                    {
                        printer.PSSupport = false;
                        // PCL is set back to the value the device reported, which undoes the
                        // earlier clearing; PS stays off.
                        printer.PCLSupport = oDeviceFound.GetPCLSupport();
                    }
                }
                else if (printer.ModelName.IndexOf("B400") > -1 ||
                    printer.ModelName.IndexOf("B405") > -1)
                {
                    // The B400 and B405 models use the SSD index instead, with the same
                    // consequences for PS and PCL.
                    printer.HDDSupport = oDeviceFound.GetSSDIndexFound();
                    if (!printer.HDDSupport)
                    {
                        printer.PSSupport = false;
                        printer.PCLSupport = oDeviceFound.GetPCLSupport();
                    }
                }
                else if (printer.ModelName.IndexOf("6510") > -1 ||
                    printer.ModelName.IndexOf("6515") > -1)
                {
                    printer.PSSupport = false;
                    printer.PCLSupport = oDeviceFound.GetPCLSupport();
                }
            }
        }
        /// <summary>
        /// Returns discovered printer list
        /// </summary>
        /// <returns>List of printers</returns>
        public PrinterListData GetDiscoveredPrinterList()
        {
            // Returns the live list, not a copy, so later callbacks keep adding to what the caller
            // holds.
            return _listPrinterData;
        }

        /// <summary>
        /// Cancels printer discovery
        /// </summary>
        public void StopPrinterDiscovery()
        {
            if (_deviceDiscoveryClr != null)
            {
                // Stops the native search before the worker thread is ended.
                _deviceDiscoveryClr.StopDiscovery();
            }

            // Both the automatic extended search and the subnet sweep run on this thread.
            if (_discoveryThread != null)
            {
                // Abort raises ThreadAbortException in the worker, and Join blocks until the
                // worker has finished.
                _discoveryThread.Abort("User Cancel Discovery");
                _discoveryThread.Join();
                if (_discoveryThread.IsAlive)
                {
                    // Log file written for checking some issue
                    Logger.Log("User cancel discovery is not ended properly", Logger.Severity.Error);
                }
            }

            // Cleared in every case, so the next DiscoverPrinters call creates a fresh wrapper.
            this.IsDiscoveringPrinters = false;
        }

        #endregion Public methods

        #region Dispose method of IDispose

        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose()
        {
            // Only stops the native discovery; the worker thread and IsDiscoveringPrinters are not
            // touched here.
            if (_deviceDiscoveryClr != null)
            {
                _deviceDiscoveryClr.StopDiscovery();
            }
        }

        #endregion Dispose method of IDispose
    }
}
