using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace FMUController
{
    /// <summary>
    /// Sends a job file to a printer: raw over TCP port 9100, as an LPR job (RFC 1179) to port
    /// 515, or through the Windows spooler.
    /// </summary>
    public static class SendToPrinter
    {
        private const int RAW_PORT = 9100;
        private const int LPR_PORT = 515;
        private const int TIMEOUT_MS = 10000;

        /// <summary>
        /// Returns the number of bytes sent, 0 when the file can't be read or the printer can't be
        /// reached.
        /// </summary>
        public static int Port9100Print(string ipAddress, string filePath)
        {
            try
            {
                byte[] data = File.ReadAllBytes(filePath);
                using (TcpClient client = Connect(ipAddress, RAW_PORT))
                {
                    NetworkStream stream = client.GetStream();
                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                    client.Client.Shutdown(SocketShutdown.Send);
                }
                return data.Length;
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log(ex);
                return 0;
            }
        }

        /// <summary>
        /// Sends the file as one LPR job to the queue. Returns the number of bytes sent, 0 when
        /// the file can't be read, the printer can't be reached or it refuses the job.
        /// </summary>
        public static int LPRPrint(string ipAddress, string filePath, string queueName, int jobID)
        {
            try
            {
                byte[] data = File.ReadAllBytes(filePath);
                string host = Environment.MachineName;
                string jobName = string.Format("{0:D3}{1}", jobID % 1000, host);
                string control = "H" + host + "\n" + "P" + Environment.UserName + "\n" + "J" + Path.GetFileName(filePath) + "\n"
                    + "ldfA" + jobName + "\n" + "UdfA" + jobName + "\n" + "N" + Path.GetFileName(filePath) + "\n";
                byte[] controlBytes = Encoding.ASCII.GetBytes(control);

                using (TcpClient client = Connect(ipAddress, LPR_PORT))
                {
                    NetworkStream stream = client.GetStream();
                    // Receive a printer job, then the control file and the data file, each
                    // acknowledged by a single 0 byte.
                    if (!LprCommand(stream, "\x02" + queueName + "\n")
                        || !LprCommand(stream, "\x02" + controlBytes.Length + " cfA" + jobName + "\n")
                        || !LprData(stream, controlBytes)
                        || !LprCommand(stream, "\x03" + data.Length + " dfA" + jobName + "\n")
                        || !LprData(stream, data))
                    {
                        return 0;
                    }
                }
                return data.Length;
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log(ex);
                return 0;
            }
        }

        /// <summary>
        /// Writes the file as one RAW job to the Windows printer queue.
        /// </summary>
        public static bool SendBySpooler(string queueName, string filePath)
        {
            IntPtr printer = IntPtr.Zero;
            try
            {
                byte[] data = File.ReadAllBytes(filePath);
                if (!OpenPrinter(queueName, out printer, IntPtr.Zero))
                {
                    return false;
                }
                DOC_INFO_1 docInfo = new DOC_INFO_1 { pDocName = Path.GetFileName(filePath), pDatatype = "RAW" };
                if (StartDocPrinter(printer, 1, docInfo) == 0)
                {
                    return false;
                }
                int written = 0;
                bool result = StartPagePrinter(printer) && WritePrinter(printer, data, data.Length, out written) && written == data.Length;
                EndPagePrinter(printer);
                EndDocPrinter(printer);
                return result;
            }
            catch (Exception ex)
            {
                FMUDataModel.Logger.Log(ex);
                return false;
            }
            finally
            {
                if (printer != IntPtr.Zero)
                {
                    ClosePrinter(printer);
                }
            }
        }

        private static TcpClient Connect(string ipAddress, int port)
        {
            TcpClient client = new TcpClient();
            client.SendTimeout = TIMEOUT_MS;
            client.ReceiveTimeout = TIMEOUT_MS;
            if (!client.ConnectAsync(ipAddress, port).Wait(TIMEOUT_MS))
            {
                client.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            return client;
        }

        private static bool LprCommand(NetworkStream stream, string command)
        {
            return LprSend(stream, Encoding.ASCII.GetBytes(command));
        }

        /// <summary>
        /// A file's bytes are followed by a 0 byte that ends the transfer.
        /// </summary>
        private static bool LprData(NetworkStream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
            return LprSend(stream, new byte[] { 0 });
        }

        private static bool LprSend(NetworkStream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            return stream.ReadByte() == 0;
        }

        #region winspool

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class DOC_INFO_1
        {
            public string pDocName;
            public string pOutputFile;
            public string pDatatype;
        }

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "OpenPrinterW")]
        private static extern bool OpenPrinter(string pPrinterName, out IntPtr phPrinter, IntPtr pDefault);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "StartDocPrinterW")]
        private static extern int StartDocPrinter(IntPtr hPrinter, int level, [In] DOC_INFO_1 pDocInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr hPrinter, byte[] pBytes, int dwCount, out int dwWritten);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr hPrinter);

        #endregion winspool
    }
}
