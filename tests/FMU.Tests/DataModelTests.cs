/*
 * Drives the data model through its public calls, each test standing alone: INI settings through
 * ConfigParser, paper size from the thread's culture, saved printer lists in PersistentStore, two
 * barcode device stores, profile lookup by a dotted key, and the Logger. Tests that write files
 * use GUID-based names so runs never collide, and most delete what they create. The culture test
 * puts the thread's culture back in a finally block, so later tests on that thread keep their own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using FMUDataModel;
using Xunit;

namespace FMU.Tests
{
    /// <summary>
    /// The data model's jobs: settings in the INI file, the locale's paper size, saved files,
    /// barcode devices, printer profiles and the log.
    /// </summary>
    public class DataModelTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes; only the name is built, the file is
        /// not created.
        /// </summary>
        private static string TempPath(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "fmu-" + Guid.NewGuid().ToString("N") + extension);
        }

        [Fact]
        public void ConfigParserReadsTheShippedSettingsAndWritesNewOnes()
        {
            ConfigParser shipped = new ConfigParser();
            Assert.Equal("0", shipped.GetValue("Log", "Enabled", "x"));
            // A parser whose FilePath is never set reads the settings shipped with the program.
            Assert.Equal(new[] { "BarCode", "Log", "Telemetry" }, shipped.GetSectionHeaders(4));

            // The path is handed over with backslashes; the delete at the end turns them back into
            // slashes to reach the same file.
            ConfigParser parser = new ConfigParser { FilePath = TempPath(".ini").Replace('/', '\\') };
            Assert.True(parser.WriteValue("Log", "Enabled", "0"));
            Assert.True(parser.WriteValue("BarCode", "Enabled", "1"));
            // Rewriting Log/Enabled replaces the value in place, so the headers still list Log
            // first, in the order the sections were first written.
            Assert.True(parser.WriteValue("Log", "Enabled", "1"));
            string[] keys = { "Enabled", "Missing" };
            // The array overload returns one value per key, in key order, with the default
            // standing in for any key that is absent.
            Assert.Equal(new[] { "1", "none" }, parser.GetValue("Log", ref keys, "none"));
            Assert.Equal(new[] { "Log", "BarCode" }, parser.GetSectionHeaders(256));

            Assert.True(parser.WriteValue("Telemetry", "Long", new string('v', 60)));
            // A 60-character value reads back as its first 49 characters, so reads are cut short
            // at that length.
            Assert.Equal(new string('v', 49), parser.GetValue("Telemetry", "Long", ""));
            File.Delete(parser.FilePath.Replace('\\', '/'));
        }

        [Fact]
        public void ConfigParserFallsBackWhenTheFileIsMissingOrCannotBeWritten()
        {
            ConfigParser parser = new ConfigParser { FilePath = TempPath(".ini") };
            // With no file on disk, a read falls back to the given default and the header list is
            // one empty string.
            Assert.Equal("default", parser.GetValue("Log", "Enabled", "default"));
            Assert.Equal(new[] { "" }, parser.GetSectionHeaders(256));
            Assert.Equal(new[] { "" }, new ConfigParser().GetSectionHeaders(0));

            // The folder named by TempPath("") is never created, so the write reports false
            // instead of throwing.
            parser.FilePath = Path.Combine(TempPath(""), "XPntStrPrfl.ini");
            Assert.False(parser.WriteValue("Log", "Enabled", "1"));
        }

        [Fact]
        public void LocaleDataGivesLetterForUsRegionsAndA4ForOthers()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                byte[] paper = new byte[10];
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // A nonzero return means the buffer was filled; its first byte is 1 for en-US and
                // 9 for de-DE, the pair the test name gives as Letter and A4.
                Assert.NotEqual(0, LocaleData.GetLocalePaperTypes(ref paper));
                Assert.Equal(1, paper[0]);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.NotEqual(0, LocaleData.GetLocalePaperTypes(ref paper));
                Assert.Equal(9, paper[0]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void PersistentStoreSavesPrintersWithBoundHandlersAndReadsThemBack()
        {
            PrinterData printer = new PrinterData { IPAddress = "127.0.0.2", ModelName = "Phaser" };
            // The handler points back at this test class, and the write must still succeed with it
            // bound.
            printer.PropertyChanged += OnPrinterChanged;
            PersistentStore<PrinterListData> store = new PersistentStore<PrinterListData>();
            store.FileName = Guid.NewGuid().ToString("N") + ".dat";

            // Read gives null when no file exists yet.
            Assert.Null(store.Read());
            store.Write(new PrinterListData { printer });
            Assert.Equal("Phaser", store.Read().GetPrinterData("127.0.0.2").ModelName);
            // Writing a list that holds this subclass fails, and the previous file must survive
            // untouched, as the next read shows.
            store.Write(new PrinterListData { new UnsavablePrinter { IPAddress = "127.0.0.3" } });
            Assert.Equal("Phaser", store.Read().GetPrinterData("127.0.0.2").ModelName);

            // Content that is not a saved list also reads back as null rather than throwing.
            File.WriteAllText(store.FileName, "not a saved list");
            Assert.Null(store.Read());
            File.Delete(store.FileName);
        }

        private void OnPrinterChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private class UnsavablePrinter : PrinterData
        {
        }

        [Fact]
        public void BarcodeDataKeepsDevicesAcrossInstancesOnceFlushed()
        {
            // A fresh GUID keeps this device apart from any others in the shared store.
            string ip = Guid.NewGuid().ToString("N");
            BarcodeData data = new BarcodeData();
            Assert.True(data.AddDevice(ip));
            Assert.True(data.IsInstalled(ip));
            // Without Flush, a new instance would not see the added device.
            data.Flush();
            BarcodeData reread = new BarcodeData();
            Assert.True(reread.IsInstalled(ip));

            Assert.True(reread.RemoveDevice(ip));
            Assert.False(reread.IsInstalled(ip));
            reread.Flush();
            Assert.False(new BarcodeData().IsInstalled(ip));
            // The first instance's finalizer flushes too; without the device, as the others.
            data.RemoveDevice(ip);
        }

        [Fact]
        public void BarcodeRegistryDataAddsFindsAndRemovesDevices()
        {
            string ip = Guid.NewGuid().ToString("N");
            BarcodeRegistryData data = new BarcodeRegistryData();
            Assert.False(data.IsInstalled(ip));
            Assert.True(data.AddDevice(ip));
            Assert.True(data.IsInstalled(ip));
            Assert.True(data.RemoveDevice(ip));
            Assert.False(data.IsInstalled(ip));
            // Removing a device that is not there returns false.
            Assert.False(data.RemoveDevice(ip));
        }

        [Fact]
        public void PrinterProfileDictionaryFindsKnownModelsOnly()
        {
            IPrinterProfileInfo profiles = new PrinterProfileDictionary();
            PrinterProfileData phaser = profiles.GetData("1.3.6.1.4.1.253.8.62.1.19.4.37.1.1");
            Assert.Equal("Obrefen Phaser 6600N", phaser.ModelNameFromProfile);
            Assert.Equal(1, phaser.RAMDownload);
            // Only an exact key matches: one extra component, or a null key, yields null.
            Assert.Null(profiles.GetData("1.3.6.1.4.1.253.8.62.1.19.4.37.1.1.9"));
            Assert.Null(profiles.GetData(null));
        }

        [Fact]
        public void LoggerWritesOnlyAfterStartLogging()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Obrefen\";
            string name = "FMU" + Guid.NewGuid().ToString("N");
            Logger.SetLogFile(folder, name, null, "log", null, null, true, false, true, "    ");
            string file = Path.Combine(folder, name + ".log");
            // Before StartLogging, nothing is written and the file is not even created.
            Logger.Log("before start");
            Assert.False(File.Exists(file));

            Logger.StartLogging();
            Logger.Log("after start", Logger.Severity.Major);
            Logger.Log(new InvalidOperationException("failed"));
            string log = File.ReadAllText(file);
            Assert.Contains("Major: after start", log);
            // Exceptions are written under the Error label with their type name and message.
            Assert.Contains("Error: System.InvalidOperationException: failed", log);
            Assert.DoesNotContain("before start", log);
        }
    }
}
