using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace FMU.Tests
{
    /// <summary>
    /// Printer stand-ins (stubs/printer) for the tests of one collection: 127.0.0.2 (alpha: PS and
    /// PCL, hard disk) and 127.0.0.3 (beta: PCL and XPS, flash and RAM disk) run from the start,
    /// others are started with Start. Discovery is pointed at the loopback broadcast.
    /// </summary>
    public sealed class PrinterStandIns : IDisposable
    {
        public const string Collection = "Printer stand-ins";
        private readonly Dictionary<string, Process> running = new Dictionary<string, Process>();
        private readonly string root = Path.Combine(Path.GetTempPath(), "fmu-printers-" + Guid.NewGuid().ToString("N"));

        public PrinterStandIns()
        {
            Environment.SetEnvironmentVariable("FMU_DISCOVERY_BROADCAST", "127.255.255.255");
            Start("127.0.0.2", "--name", "alpha", "--product", "Test Printer A");
            Start("127.0.0.3", "--name", "beta", "--product", "Test Printer B", "--languages", "PCL,XPS", "--storage", "flash,ramdisk");
        }

        /// <summary>Starts (or restarts) the stand-in at address with these options of printer.py.</summary>
        public void Start(string address, params string[] options)
        {
            Stop(address);
            Directory.CreateDirectory(Spool(address));
            string script = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(script, "stubs", "printer", "printer.py")))
            {
                script = Path.GetDirectoryName(script);
            }
            string[] arguments = new[] { Path.Combine(script, "stubs", "printer", "printer.py"), "--address", address, "--spool", Spool(address) }.Concat(options).ToArray();
            ProcessStartInfo info = new ProcessStartInfo("python3", string.Join(" ", arguments.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            Process process = Process.Start(info);
            running[address] = process;
            var ready = process.StandardOutput.ReadLineAsync();
            if (!ready.Wait(10000) || ready.Result != "ready")
            {
                throw new InvalidOperationException("The printer stand-in at " + address + " did not start.");
            }
        }

        public void Stop(string address)
        {
            Process process;
            if (running.TryGetValue(address, out process))
            {
                process.Kill();
                process.WaitForExit();
                process.Dispose();
                running.Remove(address);
            }
        }

        /// <summary>Folder of the printer's spooled jobs (job-NNNN.prn).</summary>
        public string Spool(string address)
        {
            return Path.Combine(root, address);
        }

        /// <summary>Where the printer keeps a file of its PJL file system, such as 0:\fonts\name.</summary>
        public string DiskFile(string address, string pjlName)
        {
            return Path.Combine(Spool(address), "disk", pjlName.Replace(":", string.Empty).Replace('\\', '/'));
        }

        public void Dispose()
        {
            foreach (string address in running.Keys.ToList())
            {
                Stop(address);
            }
            Directory.Delete(root, true);
        }
    }

    [CollectionDefinition(PrinterStandIns.Collection)]
    public class PrinterStandInsCollection : ICollectionFixture<PrinterStandIns>
    {
    }
}
