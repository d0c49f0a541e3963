/*
 * Wraps a native converter library for font and print-file conversion: TTF to PCL or PFA, PFB to
 * PFA, font name and type queries, and prn to macro. The constructor loads converter.dll by name
 * and binds each export to a cdecl delegate. A missing export leaves its delegate null, and a
 * failed load leaves all of them null. The public methods forward straight to the delegates
 * without checks, so calling an unbound one throws NullReferenceException. The finalizer releases
 * the library.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;


namespace FMUController
{
    public class ConverterUtil
    {
        /// <summary>
        /// Native functions return these values directly through the delegates, so the numbers must
        /// stay equal to the library's codes.
        /// </summary>
        public enum ConverterError
        {
            CNVT_SUCCESS = 0,    // no error
            CNVT_INVALID_FONT_FILE = 1,  // invalid printer font file
            CNVT_INVALID_PS_FILE = 2,    // invalid ps file
            CNVT_INVALID_PCL_FILE = 3,   // invalid pcl file
            CNVT_INVALID_TTF_FILE = 4,   // invalid ttf file
            CNVT_INVALID_OTF_FILE = 5,   // invalid otf file
            CNVT_UNSUPPORTED_TTF_FILE = 6, // unsupported ttf file (can be .dfont and so)
            CNVT_UNSUPPORTED_OTF_FILE = 7, // unsupported otf file 
            CNVT_FILE_NOTFOUND = 8,   // file not found
            CNVT_FILE_EMPTY = 9,      // empty file
            CNVT_FILE_CANTWRITE = 10, // can't write file
            CNVT_DISK_FULL = 11,      // disk full
            CNVT_ERROR = 12,          // unknown error
        };

        /// <summary>
        /// Sequential layout keeps the three ushorts in declaration order, matching the native
        /// structure that GetFontTypeName fills by reference.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct PrintingFontType
        {
            public ushort Type;
            public ushort Subtype;
            public ushort VendorCode;
        };

        #region Native calls

        /// <summary>
        /// No CharSet is set on these delegates, so string arguments are marshalled with the
        /// default ANSI conversion.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate ConverterError TtfToPCLDelegate(string strFileName, string strPCLFileName, [MarshalAs(UnmanagedType.Bool)]Boolean PCLFormat16Support);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate ConverterError TtfToPFADelegate(string strFileName, string strPfaFilename);

        /// <summary>
        /// The StringBuilders act as output buffers filled by native code, and their capacity is
        /// the buffer size offered to it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate ConverterError GetFontTypeNameDelegate(string strFileName, StringBuilder strFontName, StringBuilder strPSFontName, ref PrintingFontType FontType);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate Int32 PfbToPFADelegate(string strFileName, string strOutFile);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate Int32 ConvertPrnToMacroDelegate(String szFileName, String OutFileName, Int32 nMacroID, String DeviceName);

        #endregion

        TtfToPCLDelegate _TtfToPCL;
        TtfToPFADelegate _TtfToPFA;
        GetFontTypeNameDelegate _GetFontTypeName;
        PfbToPFADelegate _PfbToPFA;

        /// <summary>
        /// Module handle used for export lookup and freeing. It stays zero when loading fails.
        /// </summary>
        IntPtr _ConverterDll = IntPtr.Zero;   //Pointer to Converter

        ConvertPrnToMacroDelegate _ConvertPrnToMacroDelegate;

        public ConverterUtil()
        {
            _ConverterDll = NativeDlls.LoadLibrary("converter.dll");
            // If the library cannot be loaded, every delegate stays null and each public method
            // throws when called.
            if (_ConverterDll != IntPtr.Zero)
            {
                // Each export is resolved on its own, so a missing one disables only its matching
                // method.
                IntPtr MethodHandle = NativeDlls.GetProcAddress(_ConverterDll, "TtfToPCL");
                if (MethodHandle != IntPtr.Zero)
                {
                    _TtfToPCL = Marshal.GetDelegateForFunctionPointer(MethodHandle, typeof(TtfToPCLDelegate)) as TtfToPCLDelegate;
                }

                MethodHandle = NativeDlls.GetProcAddress(_ConverterDll, "TtfToPFA");
                if (MethodHandle != IntPtr.Zero)
                {
                    _TtfToPFA = Marshal.GetDelegateForFunctionPointer(MethodHandle, typeof(TtfToPFADelegate)) as TtfToPFADelegate;
                }

                MethodHandle = NativeDlls.GetProcAddress(_ConverterDll, "GetFontTypeName");
                if (MethodHandle != IntPtr.Zero)
                {
                    _GetFontTypeName = Marshal.GetDelegateForFunctionPointer(MethodHandle, typeof(GetFontTypeNameDelegate)) as GetFontTypeNameDelegate;
                }

                MethodHandle = NativeDlls.GetProcAddress(_ConverterDll, "PfbToPFA");
                if (MethodHandle != IntPtr.Zero)
                {
                    _PfbToPFA = Marshal.GetDelegateForFunctionPointer(MethodHandle, typeof(PfbToPFADelegate)) as PfbToPFADelegate;
                }

                MethodHandle = NativeDlls.GetProcAddress(_ConverterDll, "ConvertPrnToMacro");
                if (MethodHandle != IntPtr.Zero)
                {
                    _ConvertPrnToMacroDelegate = Marshal.GetDelegateForFunctionPointer(MethodHandle, typeof(ConvertPrnToMacroDelegate)) as ConvertPrnToMacroDelegate;
                }
            }
        }

        ~ConverterUtil()
        {
            // Runs at garbage collection; after this the bound delegates point into unloaded code.
            // FreeLibrary is called even when the handle is zero.
            NativeDlls.FreeLibrary(_ConverterDll);
        }

        #region Public API

        public ConverterError TtfToPCL(string strFileName, string strPCLFileName, Boolean PCLFormat16Support)
        {
            // There is no null check; an unbound export surfaces here as NullReferenceException.
            return _TtfToPCL(strFileName, strPCLFileName, PCLFormat16Support);
        }

        public ConverterError TtfToPFA(string strFileName, string strPfaFilename)
        {
            return _TtfToPFA(strFileName, strPfaFilename);
        }

        public ConverterError GetFontTypeName(string strFileName, StringBuilder strFontName, StringBuilder strPSFontName, ref PrintingFontType FontType)
        {
            return _GetFontTypeName(strFileName, strFontName, strPSFontName, ref FontType);
        }

        public ConverterError GetFontTypeName(string strFileName, StringBuilder strFontName, ref PrintingFontType FontType)
        {
            // Supplies a throwaway 256-character buffer for the PostScript name, which is
            // discarded after the call.
            return _GetFontTypeName(strFileName, strFontName, new StringBuilder(256), ref FontType);
        }

        public int PfbToPFA(string strFileName, string strOutFile)
        {
            // Returns the native Int32 unchanged, not a ConverterError.
            return _PfbToPFA(strFileName, strOutFile);
        }

        public int ConvertPrnToMacro(String szFileName, String OutFileName, Int32 nMacroID, String DeviceName)
        {
            return _ConvertPrnToMacroDelegate(szFileName, OutFileName, nMacroID, DeviceName);
        }

        #endregion
    }
}
