/*
 * FMURoot is the single entry point the application uses for printer discovery, saved printers,
 * font add, delete and list operations, and barcode operations. It passes each request on to a
 * discovery, persistence, font or barcode utility. Initialize must run first, because it builds
 * the settings, the logger and every utility object that the other methods use. Discovery results
 * come back through two private handlers. These mark printers that are already saved and then
 * raise the public events. Each font list read from a printer is also copied into the
 * saved-printer store for that IP address.
 */
using FMUDataModel;
using System;
using System.IO;

namespace FMUController
{
    public class FMURoot
    {
        /// <summary>
        /// Printer discovery object
        /// </summary>
        private IDiscoverPrinters _discUtility = null;

        /// <summary>
        /// Used for font reads, deletes, sends and exports; it stays null until Initialize creates
        /// it.
        /// </summary>
        private FontUtility _fontUtility = null;

        /// <summary>
        /// Persistent Printer object
        /// </summary>
        private IPersistentPrinters _persistentPrinter = null;

        /// <summary>
        /// Backs the barcode install, remove, test print and status calls; it is created in
        /// Initialize.
        /// </summary>
        private IBarCodeUtility _barcodeUtility= null;

        /// <summary>
        /// Set to true at the start of Initialize; nothing in this class sets it back to false.
        /// </summary>
        public bool _bApplicationLoading { get; set; }


        /// <summary>
        /// Raised once for each printer that discovery reports, with its PrinterData as the
        /// argument, after SavedState has been marked from the saved-printer list.
        /// </summary>
        public event EventHandler<Object> DiscoveredDevice;
        /// <summary>
        /// Raised with EventArgs.Empty when the discovery utility reports that it has finished.
        /// </summary>
        public event EventHandler<Object> PrinterDiscoveryComplete;

        /// <summary>
        /// Built in ComposeObjects and read for the logging and barcode switches.
        /// </summary>
        private IAppSettings _appConfig = null;

        public bool Initialize()
        {
            _bApplicationLoading = true;
            // Must run before InitializeLogger, because the logger setup reads
            // _appConfig.IsLogEnabled.
            ComposeObjects();

            //Initialize Logger
            InitializeLogger();                         
           
            // Nothing sets bResult to false, so Initialize returns true even when the try block
            // throws.
            bool bResult = true;

            //Sets the current directory to the application directory
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            try
            {
                // Create the utility objects
                _discUtility = new DiscoveryUtility();
                _fontUtility = new FontUtility();
                _persistentPrinter= new PersistentPrinters();
                _barcodeUtility = new BarCodeUtility();

                // Routes discovery callbacks through the private handlers, so DiscoverDevice must
                // not be called before this line has run.
                _discUtility.EventHandleMethods(OnDiscoveredSinglePrinter,OnDiscoveryComplete);

                Telemetry.Instance.TrackRunEvent();

                Logger.Log("FMU Application Logger Initialized", FMUDataModel.Logger.Severity.Info);
            }
            catch (Exception ex)
            {
                // An exception here is only logged; any utility constructed after the throwing
                // line stays null.
                Logger.Log(ex);
            }
            return bResult;
        }

        private void ComposeObjects()
        {
            _appConfig = new AppSettings(new ConfigParser());
        }

        /// <summary>
        /// Initializes logger with initial log file name, etc.
        /// </summary>
        private void InitializeLogger()
        {
            // The log folder is a fixed subfolder of the roaming application data folder, built by
            // string concatenation with a trailing backslash.
            string strLogFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\" + "Obrefen" + @"\";
            string strLogFileName = "FMU";

            Logger.SetLogFile(strLogFilePath, strLogFileName, null, "log", null, null, true, false, true, "    ");

            // The log file is configured either way; StartLogging is called only when the setting
            // is on.
            if (_appConfig.IsLogEnabled)
            {
                Logger.StartLogging();
            }

            // InitializeLogger runs before Initialize changes the current directory, so this
            // records the directory the process started in.
            Logger.Log("Current Directory of application is set to " + Directory.GetCurrentDirectory());

        }

        /// <summary>
        /// Clears the shared discovered list first, so results from any earlier search are dropped;
        /// new results arrive through OnDiscoveredSinglePrinter.
        /// </summary>
        public void DiscoverDevice(bool autoExtendSearch)
        {

            _discUtility.GetDiscoveredPrinterList().Clear();
            // Set before DiscoverPrinters so that the search uses it.
            _discUtility.AutoExtendNetworkSearch = autoExtendSearch;
            _discUtility.DiscoverPrinters();          

        }

        /// <summary>
        /// Searches the given subnet and gateway; it also clears the list but leaves
        /// AutoExtendNetworkSearch as it was last set.
        /// </summary>
        public void DiscoverDevice(string strSubnet, string sGateway)
        {
            
            _discUtility.GetDiscoveredPrinterList().Clear();
            _discUtility.DiscoverPrinters(strSubnet, sGateway);

        }


        /// <summary>
        /// On success the ref printer is marked Saved if its IP is already in the saved-printer
        /// list, the same rule the discovery handler applies; on failure it returns false without
        /// touching SavedState.
        /// </summary>
        public bool AddPrinter(string strIPAddress, ref PrinterData printer)
        {
            if(_discUtility.AddPrinter(strIPAddress,ref printer))
            {
                //Update printer's state
                if (_persistentPrinter.GetPersistentPrinterList().GetPrinterData(strIPAddress)!=null)
                {
                    printer.SavedState = PrinterData.UserSavedState.Saved;
                }
                return true;
            }
            return false;
        }

        public void StopDeviceDiscovery()
        {
            _discUtility.StopPrinterDiscovery();
        }


        /// <summary>
        /// Returns the discovery utility's own list, the same object that the DiscoverDevice
        /// overloads clear.
        /// </summary>
        public PrinterListData GetDiscoveredPrinterList()
        {
            return _discUtility.GetDiscoveredPrinterList();

        }

        public PrinterListData GetPrinterList()
        {
            return _persistentPrinter.GetPersistentPrinterList();
        }

        /// <summary>
        /// SavedState is set to Saved and telemetry is sent before the store is called, so both
        /// happen even if the store's AddPrinter fails.
        /// </summary>
        public bool AddPrinter(PrinterData pPrinter)
        {
            pPrinter.SavedState = PrinterData.UserSavedState.Saved;

            //Telemetry - Event for manually added printers to list
            Telemetry.Instance.TrackInstallEvent(true, pPrinter.ModelName, "Obrefen Font Managment Utility", "15", "");

            return _persistentPrinter.AddPrinter(ref pPrinter);
        }


        /// <summary>
        /// cacheFlag is passed on as the clear-cache flag, so true forces a fresh read; when the
        /// read fails, null is both stored for the IP and returned.
        /// </summary>
        public FontListData GetFontList(string ipAddress, bool cacheFlag = false)
        {
            FontListData pList = ReadPrinterFonts(ipAddress,cacheFlag);
            _persistentPrinter.UpdateFontListData(ipAddress, pList);
            return pList;
        }


        /// <summary>
        /// Checks if the font is installed on the printer  
        /// </summary>
        public bool IsFontInstalled(string ipAddress, FontData pFontData)
        {
            // Reads with the cache flag false, so a cached list may answer.
            FontListData fontList = GetFontList(ipAddress);
            _persistentPrinter.UpdateFontListData(ipAddress, fontList);
            if (fontList == null)
            {
                return false;
            }

            foreach (FontData f in fontList)
            {
                // A match needs the name, PDL type and PDL subtype to all be equal.
                if (f.FontName == pFontData.FontName && f.PDLType == pFontData.PDLType && f.PDLSubType == pFontData.PDLSubType)
                    return true;
            }

            return false;

        }

        /// <summary>
        /// Reads the printer's font list afresh and checks that the font is no longer on it
        /// </summary>
        public bool IsFontRemoved(string ipAddress, FontData pFontData)
        {
            // Clears the cache so that a deletion just made is seen.
            FontListData fontList = GetFontList(ipAddress, true);
            if (fontList == null)
            {
                // A failed read counts as not removed.
                return false;
            }

            foreach (FontData f in fontList)
            {
                // Only the name and PDL type are compared, so a font with the same name and type
                // but any subtype still counts as present.
                if (f.FontName == pFontData.FontName && f.PDLType == pFontData.PDLType)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the printer whether its PJL file access lets fonts be added and deleted. A printer
        /// that refuses file access answers the font list read with an error, and the list comes
        /// back empty and marked not applicable.
        /// </summary>
        public bool IsAddDeleteFontSupported(PrinterData pPrinter)
        {
            CommInterop.FontListClr fontList = new CommInterop.FontUtilityClr().GetPrinterFontListClr(pPrinter.IPAddress,
                (int)FontUtility.eFontCmd.FontData, (int)FontData.SupportedPDLType.Unknown_PDL, (int)FontUtility.eFilterOption.None);
            // Example: zero fonts returned and IsFontsLoaded giving a non-zero value yields false;
            // any returned font yields true.
            return fontList.Count > 0 || fontList.IsFontsLoaded() == 0;
        }

        public int DeleteFont(string ipAddress, FontData pFontData)
        {
            // Deletes by the font's Index rather than its name, so Index must come from a list
            // read of this same printer.
            return _fontUtility.DeleteFont(ipAddress, pFontData.Index);
        }

        public FontFilesList GetFontNamesInFolder(string strFolderPath, ref PrinterData oPrinterData)
        {
            return _fontUtility.GetFontNames(strFolderPath, ref oPrinterData);
        }

        /// <summary>
        /// Gets Version of FMU Core component
        /// </summary>
        public string Version()
        {
            return new VersionData().GetCurrentVersion();
        }

        /// <summary>
        /// Calls the Printer Font Controller to read the list of fonts installed on the printer
        /// </summary>
        private FontListData ReadPrinterFonts(string ipAddress, bool Clearcacheflag = false)
        {
            //Read Font data from the Printer            
            FontListData pList;
            try
            {
                // Asks for all fonts: the FontData command, Unknown_PDL as the type and no filter
                // option.
                pList = _fontUtility.ReadPrinterFonts(ipAddress, (int)FontUtility.eFontCmd.FontData,
                    (int)FontData.SupportedPDLType.Unknown_PDL, (int)FontUtility.eFilterOption.None, Clearcacheflag);

            }
            catch (Exception ex)
            {
                // Callers treat null as a failed read.
                pList = null;
                Logger.Log(ex);
            }
            return pList;
        }

        //Event handlers for discovery event handlers are here
        private void OnDiscoveredSinglePrinter(object sender, object e)
        {
            // With no subscribers nothing happens, and SavedState is not updated either.
            if (DiscoveredDevice != null)
            {
                // Assumes discovery passes a PrinterData; any other object throws
                // InvalidCastException.
                var printer = (PrinterData)e;
                //Update printer's state
                if (_persistentPrinter.GetPersistentPrinterList().GetPrinterData(printer.IPAddress) != null)
                {
                    printer.SavedState = PrinterData.UserSavedState.Saved;
                }

                DiscoveredDevice(this, printer);
            }
        }

        private void OnDiscoveryComplete(object sender, object e)
        {
            if (PrinterDiscoveryComplete != null)
            {
                // Replaces the sender with this and the arguments with EventArgs.Empty, dropping
                // what discovery passed.
                PrinterDiscoveryComplete(this, EventArgs.Empty);
            }
            
        }


        public bool GetBarCodeInstalledStatus( PrinterData pPrinter)
        {
            return _barcodeUtility.IsInstalled(pPrinter);
        }

        public bool DoBarCodeOperation(PrinterData pPrinter, EnumCollection.BarcodeOperation eOperation, bool bPrint = false)
        {
            // Refuses only when all three hold. Example: HDDSupport false, SupportFlashIfNoHDD 1
            // and FlashSupport false returns false, while any printer with HDD support passes.
            if (!pPrinter.HDDSupport && pPrinter.SupportFlashIfNoHDD == 1 && !pPrinter.FlashSupport)
            {
                Logger.Log("Barcode operation is not permitted since device doesn't have HDD Support");
                return false;
            }

            bool bResult = false;
            // Only INSTALL and REMOVE act here; any other value leaves bResult false unless the
            // print step runs.
            switch (eOperation)
            {
                case EnumCollection.BarcodeOperation.INSTALL:
                    bResult =_barcodeUtility.Install(pPrinter);
                    break;
                case EnumCollection.BarcodeOperation.REMOVE:
                    bResult = _barcodeUtility.Delete(pPrinter);
                    break;

            }

            // The test-print result replaces the install or remove result; for example, a failed
            // install followed by a successful print returns true.
            if (eOperation == EnumCollection.BarcodeOperation.PRINT_ONLY || bPrint)
            {
                bResult = _barcodeUtility.TestPrint(pPrinter);
            }
            
            return bResult;
        }

        public bool IsBarCodeEnabled()
        {
            return _appConfig.IsBarcodeEnabled;
        }

        public bool GetFontType(ref FontData fontData)
        {
            if (_fontUtility.GetFontType(fontData.FontFilePath, ref fontData))
            {
                return true;
            }
            return false;
        }

        public FontUtility.eFontErrorCode AddFont(PrinterData oPrinter, FontData oFont)
        {
            // Drops the cached font list first, so the next GetFontList reads the printer after
            // the add.
            FontUtility.Cache.RemoveFontList(oPrinter.IPAddress);
            //Check font is a TrueType font going to both PCL and PS, then Send PCL then PS
            if (oFont.TargetPDLType == FontData.SupportedPDLType.PSANDPCL && oFont.PDLType == FontData.SupportedPDLType.TTF)
            {
                //Send with option PCL
                FontUtility.eFontErrorCode sendPCLResult= _fontUtility.SendFontToPrinter(oPrinter, oFont, false, "", FontData.SupportedPDLType.PCL);

                //Send with option PS             
                FontUtility.eFontErrorCode sendPSResult = _fontUtility.SendFontToPrinter(oPrinter, oFont, false, "", FontData.SupportedPDLType.PS);
                // Each error is its own bit, so OR keeps a failure of either language.
                return sendPCLResult | sendPSResult;
            }
            else if (oFont.TargetPDLType == FontData.SupportedPDLType.PCL)
            {
                return _fontUtility.SendFontToPrinter(oPrinter, oFont, false, "", FontData.SupportedPDLType.PCL);
            }
            else if (oFont.TargetPDLType == FontData.SupportedPDLType.PS)
            {
                return _fontUtility.SendFontToPrinter(oPrinter, oFont, false, "", FontData.SupportedPDLType.PS);
            }
            else
            {
                // Any other target is sent once with Unknown_PDL.
                return _fontUtility.SendFontToPrinter(oPrinter, oFont, false, "", FontData.SupportedPDLType.Unknown_PDL);
            }
        }

        public FontUtility.eFontErrorCode ExportFontListToFile(PrinterData oPrinter, FontData oFont, string strFilePath, FontData.SupportedPDLType FontTypeFlag = FontData.SupportedPDLType.Unknown_PDL)
        {
            // Calls SendFontToPrinter with the flag true and strFilePath; unlike AddFont, it
            // leaves the font cache alone.
            return _fontUtility.SendFontToPrinter(oPrinter, oFont, true, strFilePath, FontTypeFlag);
        }

        public void RemovePrinter(int index, string IPAddress)
        {
            // index is a position in the saved-printer list and IPAddress only clears the cache,
            // so the caller must pass a matching pair.
            GetPrinterList().RemoveAt(index);
            FontUtility.Cache.RemoveFontList(IPAddress);
        }
    }
}
