/*
 * Tests the controller through FMURoot the way the program uses it: adding, saving and discovering
 * printers, reading their font lists, installing, exporting and deleting fonts, the barcode jobs,
 * the font list print and telemetry. Every test runs against printers on loopback addresses from
 * the PrinterStandIns fixture. The assertions read what the printers received, either through the
 * controller or straight from their disk and spool folders. ControllerCollection shares one
 * fixture with ControllerRuleTests and runs the collection without parallelism, because the tests
 * change shared state such as the settings file and the saved printer list. The static helpers
 * here are also used by ControllerRuleTests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FMUController;
using FMUDataModel;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Xunit;

namespace FMU.Tests
{
    /// <summary>
    /// The controller's tests share the settings file, the saved printer list, the current folder
    /// and the converter's temporary files, so they run alone, after the other collections.
    /// </summary>
    [CollectionDefinition(Collection, DisableParallelization = true)]
    public class ControllerCollection : ICollectionFixture<PrinterStandIns>
    {
        /// <summary>
        /// Used both as the collection's name and in the Collection attributes of the test classes.
        /// </summary>
        public const string Collection = "Controller";
    }

    /// <summary>
    /// The controller's jobs through FMURoot, as the program calls them, against the printer
    /// stand-ins. 127.0.0.2 (alpha) and 127.0.0.3 (beta) run throughout; other printers are
    /// started by the test that needs them, each on an address of its own.
    /// </summary>
    [Collection(ControllerCollection.Collection)]
    public class ControllerTests
    {
        internal const string Alpha = "127.0.0.2";
        internal const string Beta = "127.0.0.3";
        /// <summary>A TrueType font over 64 KB, from Debian's fonts-dejavu-core.</summary>
        internal const string DejaVuSansMono = "/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf";
        /// <summary>
        /// ISO-8859-1 reads spooled jobs and disk files byte for byte, so binary bytes such as 0xFF
        /// survive as chars.
        /// </summary>
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly PrinterStandIns printers;

        public ControllerTests(PrinterStandIns printers)
        {
            this.printers = printers;
        }

        internal static FMURoot NewRoot()
        {
            // Initialize must succeed before the root is used, so every test starts from a working
            // root.
            FMURoot root = new FMURoot();
            Assert.True(root.Initialize());
            return root;
        }

        internal static PrinterData AddPrinter(FMURoot root, string address)
        {
            PrinterData printer = null;
            // AddPrinter fills printer by ref and returns false for an address that does not
            // answer or a model it does not know.
            Assert.True(root.AddPrinter(address, ref printer));
            return printer;
        }

        /// <summary>A test font as the program takes it from disk, by a Windows path.</summary>
        internal static FontData Font(FMURoot root, string file, FontData.SupportedPDLType target)
        {
            // The FontID is fixed at 5, which is the name a macro or overlay gets on the printer
            // disk. A rooted file such as DejaVuSansMono comes back from Path.Combine unchanged.
            FontData font = new FontData { FontFilePath = WindowsPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts", file)), FontID = 5 };
            Assert.True(root.GetFontType(ref font));
            font.TargetPDLType = target;
            return font;
        }

        internal static string WindowsPath(string path)
        {
            // The controller works with Windows paths, so every '/' becomes '\'.
            return path.Replace('/', '\\');
        }

        /// <summary>The printer's font list once it holds at least count fonts (it stores a download as it reads it), as "type name".</summary>
        internal static string[] Fonts(FMURoot root, string address, int count)
        {
            FontListData fonts = null;
            // Asks the printer afresh on every try, because a cached list would never grow.
            Eventually(() => (fonts = root.GetFontList(address, true)).Count >= count);
            return fonts.Select(f => f.PDLType + " " + f.FontName).ToArray();
        }

        internal static bool Eventually(Func<bool> condition)
        {
            // Up to 50 tries 100 ms apart, about 5 s in all. The last check decides the result.
            for (int i = 0; i < 50 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
            return condition();
        }

        private string Spooled(string address)
        {
            // Joins every job file of the printer's spool in file-name order, read as Latin-1.
            return string.Concat(Directory.GetFiles(this.printers.Spool(address), "job-*").OrderBy(f => f).Select(f => File.ReadAllText(f, Latin1)));
        }

        /// <summary>Runs action with one value of the shipped settings file changed.</summary>
        private static void WithSetting(string section, string key, string value, Action action)
        {
            ConfigParser settings = new ConfigParser();
            // Reads the value to restore with "0" as the default, so a missing key is written back
            // as "0".
            string saved = settings.GetValue(section, key, "0");
            Assert.True(settings.WriteValue(section, key, value));
            try
            {
                action();
            }
            finally
            {
                // Restored in finally, so a failing action does not leave the setting changed for
                // later tests.
                settings.WriteValue(section, key, saved);
            }
        }

        /// <summary>
        /// Lets every root no longer referenced save its printer list, as each one does when it is
        /// finalized, at the latest when the program ends.
        /// </summary>
        private static void FinalizeDroppedRoots()
        {
            // Roots that earlier tests dropped are finalized here. Otherwise they would save their
            // lists later and overwrite the file that this test sets up.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private static string AppDataFile(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obrefen", name);
        }

        [Fact]
        public void InitializeStartsTheLogWhenEnabledAndDropsSavedPrintersThatNoLongerAnswer()
        {
            // Clears out older roots before the saved list is written, so nothing replaces it
            // before the new root reads it.
            FinalizeDroppedRoots();
            new PersistentStore<PrinterListData> { FileName = "PersistentPrinters.dat" }.Write(new PrinterListData
            {
                new PrinterData { IPAddress = Alpha },
                new PrinterData { IPAddress = "127.0.0.99" }
            });

            FMURoot root = null;
            // The log is turned on only while the root initializes, which is when the logger
            // starts and the saved printers are checked.
            WithSetting("Log", "Enabled", "1", () => root = NewRoot());

            Assert.Equal(new[] { Alpha }, root.GetPrinterList().Select(p => p.IPAddress));
            string log = File.ReadAllText(AppDataFile("FMU.log"));
            // The unreachable saved printer is logged and left out of the list.
            Assert.Contains("127.0.0.99This printer can't be traced", log);
            Assert.Contains("Info: FMU Application Logger Initialized", log);
        }

        [Fact]
        public void SavedPrinterIsKeptAcrossANewRootUntilItIsRemoved()
        {
            FinalizeDroppedRoots();
            // Starts with no saved printer list.
            File.Delete(AppDataFile("PersistentPrinters.dat"));
            // The root lives only inside the task, so no local of this method keeps it alive, and
            // the collection below finalizes it and saves its list.
            Task.Run(() =>
            {
                FMURoot first = NewRoot();
                PrinterData printer = AddPrinter(first, Alpha);
                Assert.True(first.AddPrinter(printer));
                // Saving the same printer a second time is refused.
                Assert.False(first.AddPrinter(printer));
            }).Wait();
            FinalizeDroppedRoots();

            Task.Run(() =>
            {
                FMURoot second = NewRoot();
                PrinterData saved = second.GetPrinterList().Single();
                Assert.Equal(Alpha, saved.IPAddress);
                Assert.Equal(PrinterData.UserSavedState.Saved, saved.SavedState);
                // A printer added again by address is marked as saved, because it matches the
                // saved entry.
                Assert.Equal(PrinterData.UserSavedState.Saved, AddPrinter(second, Alpha).SavedState);
                second.RemovePrinter(0, Alpha);
            }).Wait();
            FinalizeDroppedRoots();

            // After the removal and that root's save, a new root loads no printers.
            Assert.Empty(NewRoot().GetPrinterList());
        }

        [Fact]
        public void DiscoverDeviceFindsPrintersLocallyWithTheAutomaticExtensionAndInASubnet()
        {
            // This printer does not hear the loopback broadcast: only the sweeps find it.
            const string hidden = "127.0.0.20";
            // A printer that broadcasts on an address of its own, named gamma.
            this.printers.Start(hidden, "--broadcast", "127.1.0.20", "--name", "gamma");
            FMURoot root = NewRoot();
            List<string> found = new List<string>();
            ManualResetEventSlim complete = new ManualResetEventSlim();
            root.DiscoveredDevice += (sender, e) =>
            {
                lock (found)
                {
                    found.Add(((PrinterData)e).IPAddress);
                }
            };
            root.PrinterDiscoveryComplete += (sender, e) => complete.Set();
            // Runs one search and waits up to 30 s for its completion. It returns the known
            // addresses found, sorted, and ignores printers that other tests started.
            Func<Action, string[]> discover = start =>
            {
                found.Clear();
                complete.Reset();
                start();
                Assert.True(complete.Wait(30000));
                lock (found)
                {
                    return found.Where(ip => ip == Alpha || ip == Beta || ip == hidden).OrderBy(ip => ip).ToArray();
                }
            };

            Assert.Equal(new[] { Alpha, Beta }, discover(() => root.DiscoverDevice(false)));
            PrinterData alpha = root.GetDiscoveredPrinterList().GetPrinterData(Alpha);
            Assert.Equal("Obrefen ColorQube 8580N", alpha.ModelName);
            Assert.Equal("alpha", alpha.PrinterQueueName);
            // With the automatic extension, the sweep also finds the printer that broadcast
            // missed.
            Assert.Equal(new[] { Alpha, hidden, Beta }, discover(() => root.DiscoverDevice(true)));
            Assert.Equal(new[] { Alpha, hidden, Beta }, discover(() => root.DiscoverDevice("255.255.255.0", "127.0.0.1")));

            // A search takes the SNMP timeout (2 s) to end by itself; stopped once it runs (its
            // first printer is reported), it ends at once.
            DateTime started = DateTime.Now;
            complete.Reset();
            found.Clear();
            root.DiscoverDevice(true);
            Assert.True(Eventually(() => found.Count > 0));
            root.StopDeviceDiscovery();
            Assert.True(complete.Wait(5000));
            // The stop must end the search well before the 2 s SNMP timeout would have.
            Assert.True(DateTime.Now - started < TimeSpan.FromSeconds(1.5));

            // A subnet sweep without the automatic extension has ended, too, when the stop returns.
            discover(() => root.DiscoverDevice(false));
            complete.Reset();
            found.Clear();
            root.DiscoverDevice("255.255.0.0", "127.0.0.1");
            Assert.True(Eventually(() => found.Count > 0));
            root.StopDeviceDiscovery();
            // IsSet rather than Wait: the completion must already have been reported when
            // StopDeviceDiscovery returns.
            Assert.True(complete.IsSet);
        }

        [Fact]
        public void AddPrinterByAddressTakesKnownModelsOnly()
        {
            // A printer whose sysObjId belongs to no known model.
            this.printers.Start("127.0.0.21", "--sysobjid", "1.3.6.1.4.1.99.1.1");
            FMURoot root = NewRoot();

            PrinterData printer = AddPrinter(root, Alpha);
            // Connectivity 2 and raw port 1 are what the add records for alpha.
            Assert.Equal(new object[] { Alpha, "alpha", "Obrefen ColorQube 8580N", true, true, true, 2, 1L },
                new object[] { printer.IPAddress, printer.PrinterQueueName, printer.ModelName, printer.PSSupport, printer.PCLSupport, printer.HDDSupport, printer.nConnectivity, printer.lPort9100 });

            PrinterData unknown = null;
            // The unknown model is refused, and so is an address with no printer, and in both
            // cases no PrinterData is handed back.
            Assert.False(root.AddPrinter("127.0.0.21", ref unknown));
            Assert.False(root.AddPrinter("127.0.0.98", ref unknown));
            Assert.Null(unknown);
        }

        [Fact]
        public void GetFontListReadsThePrintersFontsAndKeepsThemUntilAskedAfresh()
        {
            const string address = "127.0.0.22";
            this.printers.Start(address);
            // Creates the PCL and PostScript font folders on the printer disk and puts one font in
            // each.
            Directory.CreateDirectory(Path.GetDirectoryName(this.printers.DiskFile(address, "0:\\pcl\\fonts\\x")));
            Directory.CreateDirectory(Path.GetDirectoryName(this.printers.DiskFile(address, "0:\\fonts\\x")));
            File.WriteAllText(this.printers.DiskFile(address, "0:\\pcl\\fonts\\Courier 12"), "font");
            File.WriteAllText(this.printers.DiskFile(address, "0:\\fonts\\Gothic"), "font");
            FMURoot root = NewRoot();

            FontListData fonts = root.GetFontList(address);
            Assert.Equal(new[] { "PCL Courier 12", "PS Gothic" }, fonts.Select(f => f.PDLType + " " + f.FontName));
            Assert.Equal(new[] { 1, 1, 0 }, new[] { fonts.PCLFontsCount, fonts.PSFontsCount, fonts.PCLMacroFontsCount });
            Assert.True(fonts.IsFontsLoaded);

            File.WriteAllText(this.printers.DiskFile(address, "0:\\fonts\\Roman"), "font");
            // A font added after the first read is not seen while the cached list is kept; only a
            // refresh picks it up.
            Assert.Same(fonts, root.GetFontList(address));
            Assert.Equal(3, root.GetFontList(address, true).Count);
        }

        [Fact]
        public void GetFontNamesInFolderListsFontFilesWithTheirTypesAgainstThePrintersFonts()
        {
            const string address = "127.0.0.23";
            this.printers.Start(address);
            string folder = Path.Combine(Path.GetTempPath(), "fmu-fonts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Sub"));
            foreach (string file in new[] { "TestType1.pfa", "TestSans.ttf", "TestBitmap.sfp", "TestExport.exp" })
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts", file), Path.Combine(folder, file));
            }
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "not a font");
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(printer, Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS)));
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(printer, Font(root, "TestSans.ttf", FontData.SupportedPDLType.PCL)));
            Fonts(root, address, 2);
            printer.FontList = root.GetFontList(address);

            // The folder holds a subfolder, four font files and a text file.
            FontFilesList files = root.GetFontNamesInFolder(WindowsPath(folder), ref printer);

            // The subfolder is listed first, and its name may carry a leading separator.
            Assert.Equal(FontFilesData.eFileType.FOLDER, files[0].Type);
            Assert.Equal("Sub", files[0].FileName.TrimStart('\\', '/'));
            // The text file is left out. The TrueType font is named by its family name, TestType1
            // exists because it was installed as PS, and TestSans, installed as PCL, is offered
            // for conversion to PS.
            Assert.Equal(new[] { "EXP TestExport.exp False None", "PCL TestBitmap False PCL", "PS TestType1 True PS", "TTF Test Sans Regular False PS" },
                files.Skip(1).Select(f => f.FontType + " " + f.FileName.Split('\\', '/').Last() + " " + f.IsExist + " " + f.TTFSupportedConversion).OrderBy(s => s, StringComparer.Ordinal));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AddFontInstallsEveryKindOfFontFileAndThePrinterListsThem()
        {
            const string address = "127.0.0.24", second = "127.0.0.25";
            this.printers.Start(address);
            this.printers.Start(second);
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);

            foreach (FontData font in new[]
            {
                Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS),
                Font(root, "TestType1B.pfb", FontData.SupportedPDLType.PS),
                Font(root, "TestSans.ttf", FontData.SupportedPDLType.PSANDPCL),
                Font(root, "TestBitmap.sfp", FontData.SupportedPDLType.PCL),
                Font(root, "Overlay.prn", FontData.SupportedPDLType.EXP),
                Font(root, "TestExport.exp", FontData.SupportedPDLType.EXP)
            })
            {
                Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(printer, font));
            }

            // Six files give seven fonts: the TrueType font sent as both adds a PCL and a PS font,
            // and the overlay becomes macro 5 through Font's FontID.
            Assert.Equal(new[] { "PCL Test Sans Regular", "PCL TestBitmap", "PCL TestExport", "PCLMacro 5", "PS TestSans-Regular", "PS TestType1", "PS TestType1B" },
                Fonts(root, address, 7));
            // The binary PFB is stored as a text Type 1 font.
            Assert.StartsWith("%!PS-AdobeFont-1.0: TestType1B", File.ReadAllText(this.printers.DiskFile(address, "0:\\fonts\\TestType1B")));
            // The overlay's raster row keeps its bytes.
            Assert.Contains("Overlay test\x1b*r1A\x1b*b2W\xff\x80", File.ReadAllText(this.printers.DiskFile(address, "0:\\pcl\\macros\\5"), Latin1));

            PrinterData other = AddPrinter(root, second);
            // The same TrueType font sent as PS and then as PCL on its own gives two separate
            // fonts.
            root.AddFont(other, Font(root, "TestSans.ttf", FontData.SupportedPDLType.PS));
            Assert.Equal(new[] { "PS TestSans-Regular" }, Fonts(root, second, 1));
            root.AddFont(other, Font(root, "TestSans.ttf", FontData.SupportedPDLType.PCL));
            Assert.Equal(new[] { "PCL Test Sans Regular", "PS TestSans-Regular" }, Fonts(root, second, 2));
            // This printer has no PCL format 16: a font over 64 KB goes as format 15, its glyphs as characters.
            Assert.False(other.PCLFormat16Support);
            // DejaVuSansMono is read from a Linux system path.
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(other, Font(root, DejaVuSansMono, FontData.SupportedPDLType.PCL)));
            Assert.Contains("PCL DejaVu Sans Mono", Fonts(root, second, 3));
        }

        [Fact]
        public void DeleteFontRemovesOneFontFromThePrinter()
        {
            const string address = "127.0.0.26";
            this.printers.Start(address);
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);
            root.AddFont(printer, Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS));
            root.AddFont(printer, Font(root, "TestBitmap.sfp", FontData.SupportedPDLType.PCL));
            Fonts(root, address, 2);
            FontListData fonts = root.GetFontList(address);
            FontData gone = fonts.Single(f => f.FontName == "TestType1"), kept = fonts.Single(f => f.FontName == "TestBitmap");
            // Before the delete, the font counts as installed and not as removed.
            Assert.True(root.IsFontInstalled(address, gone));
            Assert.False(root.IsFontRemoved(address, gone));

            Assert.Equal(0, root.DeleteFont(address, gone));

            Assert.True(root.IsFontRemoved(address, gone));
            Assert.False(root.IsFontInstalled(address, gone));
            // Only the deleted font is gone; the other one stays installed.
            Assert.True(root.IsFontInstalled(address, kept));
        }

        [Fact]
        public void ExportFontListToFileWritesJobsThatInstallTheFontsWhenSent()
        {
            const string address = "127.0.0.27";
            this.printers.Start(address);
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);
            string folder = WindowsPath(Path.GetTempPath());
            string type1 = folder + "\\fmu-" + Guid.NewGuid().ToString("N") + ".exp", both = folder + "\\fmu-" + Guid.NewGuid().ToString("N") + ".exp";

            // Each export writes a job file and nothing else.
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.ExportFontListToFile(printer, Font(root, "TestType1.pfa", FontData.SupportedPDLType.PS), type1));
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.ExportFontListToFile(printer, Font(root, "TestSans.ttf", FontData.SupportedPDLType.PSANDPCL), both));

            Assert.Contains("(TestType1)download_font", File.ReadAllText(type1));
            // Nothing reached the printer from either export.
            Assert.Empty(root.GetFontList(address, true));
            FontData exported = new FontData { FontFilePath = both };
            Assert.True(root.GetFontType(ref exported));
            // The controller recognizes an export file by its content type as an EXP file, and
            // sending it installs what it holds.
            Assert.Equal(FontData.SupportedPDLSubType.EXP_File, exported.PDLSubType);
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(printer, exported));
            exported = new FontData { FontFilePath = type1 };
            Assert.True(root.GetFontType(ref exported));
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(printer, exported));
            // The export made for both languages installs one PCL and one PS font.
            Assert.Equal(new[] { "PCL Test Sans Regular", "PS TestSans-Regular", "PS TestType1" }, Fonts(root, address, 3));
            File.Delete(type1);
            File.Delete(both);
        }

        [Fact]
        public void ExportOfTrueTypeFontsAsPCLForADirectDownloadModelHoldsEachFont()
        {
            const string address = "127.0.0.36";
            // A model identified by this sysObjId, whose name contains D95.
            this.printers.Start(address, "--sysobjid", "1.3.6.1.4.1.253.8.62.1.30.2.7.1.1");
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);
            string export = WindowsPath(Path.GetTempPath()) + "\\fmu-" + Guid.NewGuid().ToString("N") + ".exp";
            Assert.Contains("D95", printer.ModelName);

            // Both exports go to the same path with PCL as the target, and the file then holds
            // both fonts.
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.ExportFontListToFile(printer, Font(root, "TestSans.ttf", FontData.SupportedPDLType.PCL), export, FontData.SupportedPDLType.PCL));
            Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.ExportFontListToFile(printer, Font(root, DejaVuSansMono, FontData.SupportedPDLType.PCL), export, FontData.SupportedPDLType.PCL));

            string jobs = File.ReadAllText(export, Latin1);
            Assert.Contains("\\fonts\\Test Sans Regular\"", jobs);
            Assert.Contains("\\fonts\\DejaVu Sans Mono\"", jobs);
            File.Delete(export);

            // Sent with a direct-download job left in the temp folder, a font that is no such download still converts.
            string leftover = Path.Combine(Path.GetTempPath(), "dwnAndaleTTF.prn");
            // The empty leftover file is removed in finally, so it never lasts past the test.
            File.WriteAllText(leftover, string.Empty);
            try
            {
                Assert.Equal(FontUtility.eFontErrorCode.eSuccess, root.AddFont(printer, Font(root, "TestSans.ttf", FontData.SupportedPDLType.PCL)));
            }
            finally
            {
                File.Delete(leftover);
            }
            Assert.Equal(new[] { "PCL Test Sans Regular" }, Fonts(root, address, 1));
        }

        [Fact]
        public void BarcodeUtilityInstallsTestPrintsAndRemovesWhereTheModelAllowsIt()
        {
            const string address = "127.0.0.28", noStorage = "127.0.0.29";
            this.printers.Start(address);
            // This model needs a hard disk or, without one, flash.
            this.printers.Start(noStorage, "--product", "Obrefen Phaser 3610", "--sysobjid", "1.3.6.1.4.1.253.8.62.1.19.1.30.1.1", "--storage", "");
            FMURoot root = NewRoot();
            PrinterData printer = AddPrinter(root, address);

            // Barcode is off in the shipped settings and on while the setting is changed.
            Assert.False(root.IsBarCodeEnabled());
            WithSetting("BarCode", "Enabled", "1", () => Assert.True(root.IsBarCodeEnabled()));

            // Removing succeeds even with nothing installed. Printing needs an install first,
            // fails, and sends nothing.
            Assert.True(root.DoBarCodeOperation(printer, EnumCollection.BarcodeOperation.REMOVE));
            Assert.False(root.GetBarCodeInstalledStatus(printer));
            Assert.False(root.DoBarCodeOperation(printer, EnumCollection.BarcodeOperation.PRINT_ONLY));
            Assert.True(root.DoBarCodeOperation(printer, EnumCollection.BarcodeOperation.INSTALL));
            Assert.True(root.GetBarCodeInstalledStatus(printer));
            Assert.True(root.DoBarCodeOperation(printer, EnumCollection.BarcodeOperation.PRINT_ONLY));
            Assert.True(root.DoBarCodeOperation(printer, EnumCollection.BarcodeOperation.REMOVE));
            Assert.False(root.GetBarCodeInstalledStatus(printer));
            // Four jobs give five parts when split at the title marker, because the first part
            // comes before the first title.
            Assert.True(Eventually(() => Spooled(address).Split(new[] { "%%Title: " }, StringSplitOptions.None).Length == 5));
            // The job titles in send order: the first remove, the install, the test print and the
            // last remove.
            Assert.Equal(new[] { "deleteIBU.ps", "XIBU.ps", "TestIBU.prn", "deleteIBU.ps" },
                Spooled(address).Split(new[] { "%%Title: " }, StringSplitOptions.None).Skip(1).Select(job => job.Split('\n')[0]));

            PrinterData limited = AddPrinter(root, noStorage);
            // The model without storage refuses the install and sends no job at all.
            Assert.False(root.DoBarCodeOperation(limited, EnumCollection.BarcodeOperation.INSTALL));
            Assert.Empty(Directory.GetFiles(this.printers.Spool(noStorage), "job-*"));
        }

        [Fact]
        public void PrintPSFontListSendsTheFontListJobForTheModelAndPaper()
        {
            const string listsPS = "127.0.0.30";
            this.printers.Start(listsPS, "--product", "Obrefen WorkCentre 6655", "--sysobjid", "1.3.6.1.4.1.253.8.62.1.20.7.4.1.1");
            FMURoot root = NewRoot();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The en-US culture decides the paper size, letter here, and is set back
                // afterwards.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                foreach (string address in new[] { listsPS, Beta })
                {
                    PrinterData printer = AddPrinter(root, address);
                    // The model profile is found by the printer's sysObjId and selects which font
                    // list job is sent.
                    PrinterProfileData profile = new PrinterProfileDictionary().GetData(printer.SysObjId);
                    new PrintFontList().PrintPSFontList(ref profile, printer);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // Each printer gets the job of its own model.
            Assert.True(Eventually(() => Spooled(listsPS).Contains("%%Title: fontlist_Discovery_letter.ps")));
            Assert.True(Eventually(() => Spooled(Beta).Contains("%%Title: Ph_FontList.ps")));
        }

        [Fact]
        public void IsAddDeleteFontSupportedAsksThePrinterForFileAccess()
        {
            const string locked = "127.0.0.31";
            this.printers.Start(locked, "--file-access", "off");
            const string open = "127.0.0.32";
            this.printers.Start(open);
            FMURoot root = NewRoot();

            // A printer that holds no fonts has no font folders yet, and still takes them.
            Assert.True(root.IsAddDeleteFontSupported(AddPrinter(root, open)));
            Assert.False(root.IsAddDeleteFontSupported(AddPrinter(root, locked)));
        }

        [Fact]
        public void VersionIsTheControllersVersion()
        {
            // The controller reports its assembly version.
            Assert.Equal(typeof(FMURoot).Assembly.GetName().Version.ToString(), NewRoot().Version());
        }

        [Fact]
        public void TelemetryIsOffByDefaultAndSendsEventsWithTheirValuesWhenOn()
        {
            CapturingChannel channel = new CapturingChannel();
            // With the shipped settings, telemetry is off and the channel receives nothing.
            Telemetry shipped = new Telemetry(new AppSettings(new ConfigParser()), new TelemetryConfiguration { TelemetryChannel = channel });
            shipped.TrackRunEvent();
            shipped.TrackInstallEvent(true, "Model", "Font", "16", "PS");
            Assert.Empty(channel.Sent);

            // With settings that turn telemetry on, each event is sent with the configured key.
            Telemetry on = new Telemetry(new TelemetryOn(), new TelemetryConfiguration { TelemetryChannel = channel });
            on.TrackRunEvent();
            on.TrackInstallEvent(false, "Model", "Font", "16", "PS");
            Assert.Equal(new[] { "Run", "Install" }, channel.Sent.Select(e => e.Name));
            Assert.Equal("key", channel.Sent[1].Context.InstrumentationKey);
            // The install event's properties carry, in this order, its success flag, model, font
            // name, code and PDL.
            Assert.Equal("False Model Font 16 PS", string.Join(" ", new[] { "Success", "Model", "Name", "Code", "PDL" }.Select(k => channel.Sent[1].Properties[k])));
        }

        /// <summary>
        /// Turns telemetry on with the key "key" and barcode and log off, without touching the
        /// settings file.
        /// </summary>
        private class TelemetryOn : IAppSettings
        {
            public bool IsBarcodeEnabled => false;
            public bool IsLogEnabled => false;
            public bool IsTelemetryEnabled => true;
            public string TelemetryKey => "key";
        }

        private class CapturingChannel : ITelemetryChannel
        {
            public readonly List<EventTelemetry> Sent = new List<EventTelemetry>();
            public bool? DeveloperMode { get; set; }
            public string EndpointAddress { get; set; }
            /// <summary>
            /// Keeps each item in memory. Any item that is not an EventTelemetry would throw at
            /// this cast.
            /// </summary>
            public void Send(ITelemetry item) => Sent.Add((EventTelemetry)item);
            /// <summary>
            /// Nothing is buffered, so Flush and Dispose have nothing to do.
            /// </summary>
            public void Flush()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
