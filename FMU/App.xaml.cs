using System;
using System.Windows;

namespace FMU
{
    /// <summary>
    /// The program: opens the main window and writes a dump of any unhandled exception.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            AppDomain.CurrentDomain.UnhandledException += MiniDump.CurrentDomain_UnhandledException;
        }
    }
}
