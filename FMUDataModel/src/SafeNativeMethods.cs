using System;
using System.Runtime.InteropServices;
using System.Text;

namespace FMUDataModel
{
    /// <summary>
    /// Locale information types of GetLocaleInfoEx.
    /// </summary>
    [Flags]
    public enum LCTYPE : uint
    {
        LOCALE_IPAPERTYPE = 0x100A,
        LOCALE_RETURN_NUMBER = 0x20000000
    }

    /// <summary>
    /// kernel32 functions for the INI file and the locale.
    /// </summary>
    internal static class SafeNativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        internal static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        /// <summary>
        /// With section 0 (no section name) the buffer receives every section name, each ended by a null.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        internal static extern int GetPrivateProfileString(int section, string lpKeyName, string lpDefault, byte[] lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        internal static extern uint GetLocaleInfoEx(string lpLocaleName, LCTYPE LCType, byte[] lpLCData, int cchData);
    }
}
