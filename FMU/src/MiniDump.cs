/*
 * Writes a minidump of the running process when an unhandled exception reaches the handler, which
 * has to be attached to the application domain's UnhandledException event.
 * CurrentDomain_UnhandledException only forwards to CreateMiniDump. CreateMiniDump makes sure a
 * folder exists under the roaming application-data folder, then creates the dump file there. It
 * passes that file's handle, with the current process's handle and id, to dbghelp's
 * MiniDumpWriteDump. MINIDUMP_TYPE holds the dump-type flag values, and only the normal type is
 * used.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
namespace FMU
{
    internal static class MiniDump
    {
        [DllImport("dbghelp.dll")]
        public static extern bool  MiniDumpWriteDump(IntPtr hProcess, int ProcessId, IntPtr hFile, int DumpType, IntPtr ExceptionParam, IntPtr UserStreamParam, IntPtr CallbackParam);
        public static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            CreateMiniDump();
        }
        private static void CreateMiniDump()
        {
            String appDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            String FMU_DataFolder_Path =  appDataFolder + "\\Obrefen\\";
            if (!Directory.Exists(FMU_DataFolder_Path))  
                Directory.CreateDirectory(FMU_DataFolder_Path);
            // FileMode.Create overwrites any earlier UnhandledDump.dmp, so only the latest crash's
            // dump is kept. Both using blocks keep the file and process handles open until the
            // native call returns.
            using (FileStream fs = new FileStream(FMU_DataFolder_Path + "UnhandledDump.dmp", FileMode.Create))
            using (Process proc = Process.GetCurrentProcess())
            MiniDumpWriteDump(proc.Handle, proc.Id, fs.SafeFileHandle.DangerousGetHandle(), MINIDUMP_TYPE.MiniDumpNormal, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }
       public static class MINIDUMP_TYPE
        {
            public const Int32 MiniDumpNormal = 0x00000000;
            public const Int32 MiniDumpWithDataSegs = 0x00000001;
            public const Int32 MiniDumpWithFullMemory = 0x00000002;
            public const Int32 MiniDumpWithHandleData = 0x00000004;
            public const Int32 MiniDumpFilterMemory = 0x00000008;
            public const Int32 MiniDumpScanMemory = 0x00000010;
            public const Int32 MiniDumpWithUnloadedModules = 0x00000020;
            public const Int32 MiniDumpWithIndirectlyReferencedMemory = 0x00000040;
            public const Int32 MiniDumpFilterModulePaths = 0x00000080;
            public const Int32 MiniDumpWithProcessThreadData = 0x00000100;
            public const Int32 MiniDumpWithPrivateReadWriteMemory = 0x00000200;
            public const Int32 MiniDumpWithoutOptionalData = 0x00000400;
            public const Int32 MiniDumpWithFullMemoryInfo = 0x00000800;
            public const Int32 MiniDumpWithThreadInfo = 0x00001000;
            public const Int32 MiniDumpWithCodeSegs = 0x00002000;
        }
    }

 

}
