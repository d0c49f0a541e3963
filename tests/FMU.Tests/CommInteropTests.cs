/*
 * Runs printer discovery, address checks, printer details and font listing and deletion through
 * DeviceDiscoveryClr and FontUtilityClr, against printers that the PrinterStandIns fixture runs on
 * loopback addresses. Each discovery reports through Callback, which records one line per device
 * and counts completion reports under a shared event, and AssertBothFoundOnce then checks those
 * lines. The font tests first send PCL and PostScript download jobs to port 9100 through Print and
 * DownloadFonts, then list the printer's disk with GetPrinterFontListClr and delete from it by
 * index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CommInterop;
using Xunit;

namespace FMU.Tests
{
    /// <summary>
    /// Printer communication through DeviceDiscoveryClr and FontUtilityClr, called the way the
    /// controller calls them, against the printer stand-ins.
    /// </summary>
    [Collection(PrinterStandIns.Collection)]
    public class CommInteropTests
    {
        /// <summary>
        /// Framing sequence written before each PJL section and after the last one in
        /// DownloadFonts, so every download is a separate section of the job.
        /// </summary>
        private const string UEL = "\x1B%-12345X";
        private readonly PrinterStandIns printers;
        /// <summary>
        /// One "address|name|product|sysObjId|isObrefen|method" line per reported device. Callback
        /// may run on another thread, so every access locks the list, including the spin in the
        /// stop test.
        /// </summary>
        private readonly List<string> found = new List<string>();
        /// <summary>
        /// Number of completion reports. Interlocked keeps the count exact, so a stray second
        /// completion is counted rather than lost.
        /// </summary>
        private int completions;
        private readonly ManualResetEventSlim complete = new ManualResetEventSlim();

        public CommInteropTests(PrinterStandIns printers)
        {
            this.printers = printers;
        }

        /// <summary>
        /// Builds a discovery that searches by SNMP broadcast for PostScript printers with the
        /// "public" community, and passes Callback as the report target. It only sets the discovery
        /// up: each test picks how to start the search.
        /// </summary>
        private DeviceDiscoveryClr NewDiscovery()
        {
            DeviceDiscoveryClr discovery = new DeviceDiscoveryClr();
            List<PrintingDeviceClr.DiscoveryTypesClr> types = new List<PrintingDeviceClr.DiscoveryTypesClr> { PrintingDeviceClr.DiscoveryTypesClr.DT_SNMPBroadcast };
            discovery.InitializeClr(this.Callback, types, new ModelsToDiscoverClr(), "public", PrintingDeviceClr.PDLsClr.PDL_PS);
            return discovery;
        }

        /// <summary>
        /// A completion report counts and releases the waiting test and carries no device. Every
        /// other report is reduced to one joined line, and the device is disposed once its getters
        /// have been read.
        /// </summary>
        private void Callback(DeviceDiscoveryClr.DiscoveryCallbackTypeClr type, PrintingDeviceClr device, IntPtr pVoid)
        {
            if (type == DeviceDiscoveryClr.DiscoveryCallbackTypeClr.DISCOVERY_COMPLETE)
            {
                Interlocked.Increment(ref this.completions);
                this.complete.Set();
                return;
            }
            using (device)
            {
                lock (this.found)
                {
                    this.found.Add(string.Join("|", device.GetIPAddress(), device.GetName(), device.GetProduct(), device.GetSysObjId(),
                        device.GetIsObrefenDevice(), device.GetMethodOfDiscovery()));
                }
            }
        }

        /// <summary>Both stand-ins reported once each (by any method when method is empty), then one completion.</summary>
        private void AssertBothFoundOnce(string method)
        {
            // Waits up to 10 s for the first completion.
            Assert.True(this.complete.Wait(10000));
            // The pause leaves room for late reports or a second completion to arrive, so the
            // count check below can catch duplicates.
            Thread.Sleep(300);
            Assert.Equal(1, this.completions);
            // The sysObjId and the true "is Obrefen device" field shared by both printers, ending
            // in the separator that comes before the method.
            const string Id = "1.3.6.1.4.1.253.8.62.1.24.2.3.1.1|True|";
            Assert.Equal(new[] { "127.0.0.2|alpha|Test Printer A|" + Id + method, "127.0.0.3|beta|Test Printer B|" + Id + method }, this.found.Where(f => f.StartsWith("127.0.0.2|") || f.StartsWith("127.0.0.3|"))
                .Select(f => method.Length > 0 ? f : f.Substring(0, f.LastIndexOf('|') + 1)).OrderBy(f => f));
        }

        [Fact]
        public void BroadcastDiscoveryFindsBothPrintersAndCompletesOnce()
        {
            DeviceDiscoveryClr discovery = NewDiscovery();
            discovery.StartDiscovery();
            AssertBothFoundOnce(PrintingDeviceClr.DiscoveryTypesClr.DT_SNMPBroadcast.ToString());
            // Disposed only after the assertions, so the search has ended before the discovery is
            // released.
            discovery.Dispose();
        }

        [Fact]
        public void BroadcastWithTheAutomaticExtendedSearchReportsEachPrinterOnceAndCompletesOnce()
        {
            DeviceDiscoveryClr discovery = NewDiscovery();
            discovery.StartDiscovery();
            // Once the broadcast is extended, a printer may be found by either method. The empty
            // method accepts both, while the single-line and single-completion checks still prove
            // there are no duplicates.
            discovery.ExtendSearchAutomaticallyClr();
            AssertBothFoundOnce(string.Empty);
        }

        [Fact]
        public void SubnetSweepFindsBothPrinters()
        {
            NewDiscovery().ExtendSearchToNetworkClr("255.255.255.0", "127.0.0.1");
            AssertBothFoundOnce(PrintingDeviceClr.DiscoveryTypesClr.DT_SNMPSweep.ToString());
        }

        [Fact]
        public void StoppingADiscoveryCompletesItEarly()
        {
            DeviceDiscoveryClr discovery = NewDiscovery();
            Stopwatch watch = Stopwatch.StartNew();
            discovery.StartDiscovery();
            discovery.StopDiscovery();
            Assert.True(this.complete.Wait(10000));
            // Before the broadcast's answers would have timed out.
            Assert.True(watch.ElapsedMilliseconds < FMUSnmpUtil.SnmpClient.Timeout, watch.ElapsedMilliseconds + " ms");

            // Clears what the stopped broadcast left behind, so that the spin below waits for a
            // report from the sweep.
            this.complete.Reset();
            this.found.Clear();
            // The sweep runs on its own thread so that the test can call StopDiscovery while it
            // runs. Join then proves that the call returns once it is stopped.
            Thread sweep = new Thread(() => discovery.ExtendSearchToNetworkClr("255.255.0.0", "127.0.0.1"));
            sweep.Start();
            // Stopped once the sweep runs (its first printer is reported), well before its 65534 hosts are asked.
            Assert.True(SpinWait.SpinUntil(() => { lock (this.found) { return this.found.Count > 0; } }, 3000));
            discovery.StopDiscovery();
            Assert.True(sweep.Join(3000));
            // One completion for the stopped broadcast and one for the stopped sweep, each
            // reported exactly once.
            Assert.Equal(2, this.completions);
        }

        [Fact]
        public void VerifyPrinterIPFillsTheDeviceOnlyWhenAPrinterAnswers()
        {
            DeviceDiscoveryClr discovery = new DeviceDiscoveryClr();
            using (PrintingDeviceClr device = new PrintingDeviceClr())
            {
                // Verifying an address that answers fills the given device with that printer's
                // name, address and maker flag.
                Assert.True(discovery.VerifyPrinterIP("127.0.0.2", device));
                Assert.Equal("alpha", device.GetName());
                Assert.Equal("127.0.0.2", device.GetIPAddress());
                Assert.True(device.IsObrefenDeviceClr());
                using (PrintingDeviceClr same = new PrintingDeviceClr())
                {
                    Assert.True(discovery.VerifyPrinterIP("127.0.0.2", same));
                    // A second device verified at the same address compares equal through the
                    // exported equality operator.
                    Assert.True(device.op_Equality(same));
                    Assert.Equal("alpha", same.GetName());
                }
            }
            // The overload without a device only reports whether a printer answers. Nothing runs
            // on .9, so that check is false.
            Assert.True(discovery.VerifyPrinterIP("127.0.0.3"));
            Assert.False(discovery.VerifyPrinterIP("127.0.0.9"));
        }

        [Theory]
        [InlineData("127.0.0.2", "PS PCL HDD HDDIndex")]
        [InlineData("127.0.0.3", "PCL XPS Flash RAMDisk SSDIndex")]
        public void DetailsFlagsMatchWhatThePrinterReports(string address, string expected)
        {
            PrintingDeviceClr device = new PrintingDeviceClr();
            Assert.True(new DeviceDiscoveryClr().VerifyPrinterIP(address, device));
            device.GetDetailedPrinterInfo();
            Assert.True(device.IsPrinterDetailsAvailable());
            // Names only the flags that are true, in a fixed order, and drops the nulls, so the
            // expected string lists supported features alone.
            string flags = string.Join(" ", new[]
            {
                device.GetPSSupport() ? "PS" : null, device.GetPCLSupport() ? "PCL" : null, device.GetXPSSupport() ? "XPS" : null,
                device.GetHDDSupport() ? "HDD" : null, device.GetFlashSupport() ? "Flash" : null, device.GetRAMDiskSupport() ? "RAMDisk" : null,
                device.GetHDDIndexFound() ? "HDDIndex" : null, device.GetSSDIndexFound() ? "SSDIndex" : null
            }.Where(f => f != null));
            Assert.Equal(expected, flags);
        }

        /// <summary>Sends a job to port 9100 and waits until the printer has taken all of it.</summary>
        private static void Print(string address, string job)
        {
            using (TcpClient client = new TcpClient(address, 9100))
            {
                // Code page 28591 maps each char from 0 to 255 to one byte, so escape sequences
                // and the null byte in the job reach the socket unchanged.
                byte[] bytes = Encoding.GetEncoding(28591).GetBytes(job);
                client.GetStream().Write(bytes, 0, bytes.Length);
                // Closing the send side marks the end of the job for the printer.
                client.Client.Shutdown(SocketShutdown.Send);
                // Blocks until the printer answers or closes its side, so the job has been
                // consumed before the next step reads its disk.
                client.GetStream().Read(bytes, 0, bytes.Length);
            }
        }

        /// <summary>A PCL font and a macro as the controller downloads them to the disk, and a PostScript disk download.</summary>
        private static void DownloadFonts(string address)
        {
            // Latin-1 gives one byte per char, so font.Length is the byte count that the SIZE
            // field must announce.
            string font = "\x1B*c12D\x1B)s64W\n\x00binary\r\n\x1B*c5F";
            Print(address, UEL + "@PJL\n@PJL COMMENT XRXbegin\n@PJL FSMKDIR NAME=\"0:\\pcl\"\r\n@PJL FSMKDIR NAME=\"0:\\pcl\\fonts\"\r\n"
                + "@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"0:\\pcl\\fonts\\Courier 12\" SIZE=" + font.Length + "\r\n" + font + UEL
                + "@PJL\n@PJL FSMKDIR NAME=\"0:\\pcl\\macros\"\r\n@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"0:\\pcl\\macros\\5\" SIZE=4\r\nABCD" + UEL);
            Print(address, "%!PS-Adobe-2.0\n/download_font\n{ (_FontDownload_) anchorsearch } bind def\n (Gothic)download_font\r\n"
                + "_FontDownload_\n%!PS-AdobeFont-1.0: Gothic\r\n/FontName /Gothic def\n_FontDownload_EOF_\nshowpage\n");
        }

        [Fact]
        public void DownloadedFontsAreListedWithTheirPDLAndDeletedByIndex()
        {
            DownloadFonts("127.0.0.2");
            FontUtilityClr api = new FontUtilityClr();
            FontListClr list = api.GetPrinterFontListClr("127.0.0.2", 0, 0, 0);
            // Each line is "index name PDL FontID". The macro's FontID 5 is the name of its file;
            // the two fonts report -2.
            Assert.Equal(new[] { "1 Courier 12 PCL -2", "2 5 PCLMacro 5", "3 Gothic PS -2" },
                list.Select(f => f.Index + " " + f.FontName + " " + f.SupportedPDL + " " + f.FontID));
            Assert.All(list, f => Assert.Equal(FontDataClr.SupportedStorageType.HDD, f.SupportedStorage));
            Assert.All(list, f => Assert.Equal(FontDataClr.SupportedPersistenceType.Permanent, f.SupportedPersistence));
            Assert.Equal(1, list.GetPSFontsCount());
            // The stored file holds the lines between the markers, with the carriage return of the
            // header line gone.
            Assert.Equal("%!PS-AdobeFont-1.0: Gothic\n/FontName /Gothic def\n", File.ReadAllText(this.printers.DiskFile("127.0.0.2", "0:\\fonts\\Gothic")));

            Assert.Equal(0, api.DeleteFontClr("127.0.0.2", 1));
            // Indexes are renumbered after a delete. The old 2 and 3 become 1 and 2, which is why
            // deleting 3 then fails and 2 and 1 empty the list.
            Assert.Equal(new[] { "5", "Gothic" }, api.GetPrinterFontListClr("127.0.0.2", 0, 0, 0).Select(f => f.FontName));
            Assert.False(File.Exists(this.printers.DiskFile("127.0.0.2", "0:\\pcl\\fonts\\Courier 12")));
            Assert.NotEqual(0, api.DeleteFontClr("127.0.0.2", 3));
            Assert.Equal(0, api.DeleteFontClr("127.0.0.2", 2));
            Assert.Equal(0, api.DeleteFontClr("127.0.0.2", 1));
            Assert.Empty(api.GetPrinterFontListClr("127.0.0.2", 0, 0, 0));
        }

        [Fact]
        public void FileAccessOffOrNoPrinterGivesAnErrorAndNoListing()
        {
            // A printer with file access turned off. It is stopped in finally, so later tests
            // never reach it at .4.
            this.printers.Start("127.0.0.4", "--file-access", "off");
            try
            {
                string seeded = this.printers.DiskFile("127.0.0.4", "0:\\fonts\\Seeded");
                Directory.CreateDirectory(Path.GetDirectoryName(seeded));
                File.WriteAllText(seeded, "font");
                DownloadFonts("127.0.0.4");
                Assert.False(File.Exists(this.printers.DiskFile("127.0.0.4", "0:\\pcl\\fonts\\Courier 12")));
                FontUtilityClr api = new FontUtilityClr();
                Assert.Empty(api.GetPrinterFontListClr("127.0.0.4", 0, 0, 0));
                Assert.NotEqual(0, api.DeleteFontClr("127.0.0.4", 1));
                // The font seeded straight onto the disk is neither listed nor deleted.
                Assert.True(File.Exists(seeded));

                Stopwatch watch = Stopwatch.StartNew();
                Assert.Empty(api.GetPrinterFontListClr("127.0.0.9", 0, 0, 0));
                Assert.NotEqual(0, api.DeleteFontClr("127.0.0.9", 1));
                // With no printer at .9, both calls must fail and return within 12 s in total.
                Assert.True(watch.ElapsedMilliseconds < 12000);
            }
            finally
            {
                this.printers.Stop("127.0.0.4");
            }
        }
    }
}
