/*
 * Prepares font, macro and print-job files for printers, sends them, and reads and caches the
 * fonts a printer already holds. SendFontToPrinter identifies a file through ConverterUtil.
 * PrepareForDownloading then converts it where needed (PFB to PFA, TrueType to PFA or PCL, PRN
 * overlay to macro) and passes it to SendPSFontsToFILE or SendPCLFontsToFILE, which wrap it in
 * PostScript or PJL/PCL commands inside a temp or export file; SendFontToPrinter then sends that
 * file by port 9100, LPR or the spooler. ReadPrinterFonts and DeleteFont go through the static
 * Cache, which is keyed by IP address and shared by every instance. GetFontNames combines
 * GetFontType with a printer's font list to mark which files in a folder are already on the
 * printer. The private destination field picks disk, flash or RAM wrapping, and both writers read
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FMUDataModel;
using System.IO;

namespace FMUController
{
    public class FontUtility : IDisposable
    {
        /// <summary>
        /// Used for type detection and for every conversion. The constructor creates it, and
        /// GetFontType creates it again if it is null.
        /// </summary>
        private ConverterUtil _converterUtil;
        /// <summary>
        /// Selects the wrapping in both writers: 0 uses the disk forms, 1 the flash (cartridge)
        /// forms and 2 the RAM form. The field starts at 0, and PrepareForDownloading only ever
        /// assigns 0.
        /// </summary>
        private int destination;

        #region Error Code
        /// <summary>
        /// The values are distinct powers of two, so they can be combined. SendFontToPrinter
        /// returns one value at a time, and eSuccess (0) means no bit is set.
        /// </summary>
        [Flags]
            public enum eFontErrorCode
            {
                eSuccess = 0x0000,
                ePSFailed = 0x0001,
                ePCLFailed = 0x0002,
                eInvalidPSFile = 0x0004,
                eInvalidTTFFile = 0x0008,
                eInvalidPCLFile = 0x0010,
                eInvalidFontFile = 0x0020,
                eInvalidMacroFile = 0x0040,
                eNoSupport = 0x0080,
                eFileExtentionNotSupprted = 0x0100,
                eSendFailed = 0x0200
            }

        /// <summary>
        /// What a font list read asks the printer for.
        /// </summary>
        public enum eFontCmd
        {
            FontData
        }

        /// <summary>
        /// Which fonts a font list read keeps.
        /// </summary>
        public enum eFilterOption
        {
            None
        }

        /// <summary>
        /// Private result codes of PrepareForDownloading, numbered separately from eFontErrorCode;
        /// SendFontToPrinter translates them. A result of 0 ((int)eSuccess) means success with
        /// nothing extra to send, and DIRECT_DOWNLOAD_FILE is not an error: it asks for the
        /// original file to be sent as it is.
        /// </summary>
        private const int INVALID_PS_FILE = 0x0001;
        private const int INVALID_TTF_FILE = 0x0002;
        private const int INVALID_PCL_FILE = 0x0003;
        private const int INVALID_MACRO_FILE = 0x0004;
        private const int INVALID_FONT_FILE = 0x0006;
        private const int DOWNLOAD_CANCELED = 0x0007;
        private const int DIRECT_DOWNLOAD_FILE = 0x0008;
        #endregion Error Code

        #region Local Declarations
        /// <summary>
        /// HasExt matches these suffixes with a case-sensitive EndsWith, so "font.PRN" is not
        /// treated as ".prn".
        /// </summary>
        private string EXT_FRM = ".frm";
        private string EXT_PRN = ".prn";
        private string EXT_EXP = ".exp";
        /// <summary>
        /// SendFontToPrinter stores this as the type of a .prn file. PrepareForDownloading then
        /// converts such a file and carries on with it as macro type 0x04.
        /// </summary>
        private int TYPE_OVERLAY = 0x05;

        /// <summary>
        /// PostScript prolog used when destination is 0. SendPSFontsToFILE follows it with
        /// "(name)download_font", then the start marker line, the font text and strEndString. The
        /// procedure copies each line read from the job into a scratch file and skips a line that
        /// starts with the start marker. On a line that starts with the start marker followed by
        /// EOF_, it closes the scratch file, renames it to the font name in the disk fonts
        /// directory and runs findfont on it.
        /// </summary>
        private string strDiskDownload = @"%!PS-Adobe-2.0
%%Title:writetodisk.ps
%%XRXbegin
%%OID_ATT_START_SHEET OID_VAL_JOB_SHEET_NONE
%%OID_ATT_ACCOUNTING_INFORMATION ""FMUUSER|042FMUACCOUNT""
%%XRXend
/download_font
{
/scratch_file (tmp_font_file) def
/fontName exch def
/buff 6000 string def
/fileName 128 string def
/ERROR_ACTION {} bind def
/DISK (%disk %fonts/) def
55 -1 48 {
DISK exch 5 exch put
DISK /IODevice resourcestatus {pop pop exit} if
} for
fileName 0 DISK putinterval
fileName 13 fontName putinterval %final name
scratch_file (w) file /working_pointer exch def %define temp file
{
working_pointer currentfile buff readline %read current file
{
dup dup length dup 0 ne
{
1 sub exch 1 index get 13 eq { 0 exch getinterval }
{ pop } ifelse
}
{ pop pop } ifelse
(_FontDownload_) anchorsearch
{
pop %pop the string FontDownload out
(EOF_) anchorsearch
{
pop pop closefile %pop 2 string out and close the file
{fileName deletefile} stopped pop
scratch_file fileName renamefile %rename scratchfile to real file
fontName {findfont pop} stopped {ERROR_ACTION} if  % test the font file
exit
}
{
pop pop} ifelse
}
{
writestring % write the string
working_pointer 10 write % return
}
ifelse
}
{ ERROR_ACTION }ifelse
}bind loop
}bind def
";
        /// <summary>
        /// The same procedure as strDiskDownload, used for destination 1 on printers that are not N
        /// series. It differs in the device names and in the offsets written into the DISK and
        /// fileName strings.
        /// </summary>
        private string strFlashDownload = @"%!PS-Adobe-2.0
%%Title:writetodisk.ps
%%XRXbegin
%%OID_ATT_START_SHEET OID_VAL_JOB_SHEET_NONE
%%OID_ATT_ACCOUNTING_INFORMATION ""FMUUSER|042FMUACCOUNT""
%%XRXend
/download_font
{
/scratch_file(%cartridge0%tmp_font_file) def
/fontName exch def
/buff 6000 string def
/fileName 128 string def
/ERROR_ACTION {} bind def
/DISK(%cartridge %fonts/) def
55 -1 48 {
DISK exch 10 exch put
DISK /IODevice resourcestatus { pop pop exit } if
} for
fileName 0 DISK putinterval
fileName 18 fontName putinterval %final name
scratch_file(w) file /working_pointer exch def %define temp file
{
working_pointer currentfile buff readline %read current file
{
dup dup length dup 0 ne
{
1 sub exch 1 index get 18 eq { 0 exch getinterval }
{ pop } ifelse
}
{ pop pop } ifelse
(_FontDownload_) anchorsearch
{
pop %pop the string FontDownload out
(EOF_) anchorsearch
{
pop pop closefile %pop 2 string out and close the file
{ fileName deletefile } stopped pop
scratch_file fileName renamefile %rename scratchfile to real file
fontName { findfont pop } stopped {ERROR_ACTION} if  % test the font file
exit
}
{
pop pop} ifelse
}
{
writestring % write the string
working_pointer 10 write % return
}
ifelse
}
{ ERROR_ACTION }ifelse
}bind loop
}bind def
";

        /// <summary>
        /// Opening of the flash form for N-series printers. SendPSFontsToFILE places a
        /// "/fd(...fonts/name) (w) file def" line between this and strFlashDownload4NP2. Unlike the
        /// other flash and disk forms, this form uses no markers.
        /// </summary>
        private string strFlashDownload4NP1 = @"%!PS-Adobe-2.0
%% Title:writetodisk.ps
%%EndComments
/buff 6000 string def
";

        /// <summary>
        /// Both markers must match the anchorsearch tests inside strDiskDownload and
        /// strFlashDownload. The end marker line is what stops the copy loop and renames the file,
        /// so the font data must not contain a line that starts with it.
        /// </summary>
        private string strStartString = "_FontDownload_\n";
        private string strEndString = "_FontDownload_EOF_\n";

        /// <summary>
        /// The whole prefix for destination 2. The font text follows directly, and the job ends
        /// with a bare "\r\n" instead of a marker.
        /// </summary>
        private string strRAMDownload = "true 0 startjob pop\n";

        /// <summary>
        /// Reads the job in blocks the size of buff and writes each one to fd. A short read writes
        /// what remains, closes fd and leaves the loop. The font bytes must follow the loop token
        /// directly.
        /// </summary>
        private string strFlashDownload4NP2 = @"{ %loop
currentfile buff readstring { %ifelse
fd exch writestring
}{ %else
dup length 0 gt { %ifelse
fd exch writestring
}{ %else
pop
} ifelse
fd closefile
exit
} ifelse
} bind
% file should follow this loop token ....
loop
";
        #endregion Local Declarations

        #region Constructor

        public FontUtility()
        {
            if (_converterUtil==null)
            {
                _converterUtil = new ConverterUtil();
            }
        }
        #endregion Constructor

        #region "External methods and apis"
        /// <summary>
        ///  To retrive a list of fonts
        /// </summary>
        public FontListData ReadPrinterFonts(string pIPAddress, int pStartingIndex, int pFalshIndex, int pNameIndex, bool clearcacheflag = false)
        {
            // Passing true drops the cached list, so the printer is always queried.
            if (clearcacheflag)
            {
                Cache.RemoveFontList(pIPAddress);
            }
            FontListData fontList = Cache.GetFontList(pIPAddress);

            if (fontList != null)
            {
                // A cached list is returned only if it has entries and no entry has a blank name.
                // An empty cached list leads to a fresh printer read on every call.
                if (fontList.Count() > 0)
                {
                    // IsDirty removes the entry itself when it finds a blank name, so the
                    // AddFontList below can store the new list.
                    if (!Cache.IsDirty(fontList, pIPAddress))
                    {
                        return fontList;
                    }
                }
            }

            fontList = ReaderFonts_Internal(pIPAddress, pStartingIndex, pFalshIndex, pNameIndex);

            // AddFontList uses GetOrAdd, which keeps an entry that is already stored for the
            // address. The new list replaces the cached one only if the entry was removed first,
            // as the clear flag or IsDirty does.
            Cache.AddFontList(pIPAddress, fontList);

            return fontList;
        }

        /// <summary>
        /// Font collection in folder
        /// </summary>
        public FontFilesList GetFontNames(string strFolderPath, ref PrinterData oPrinterData)
        {
            // Builds the list with every subfolder first, then each file that GetFontType accepts.
            // Files it rejects are left out.
            FontFilesList lstFontFileFoundByPrinter = new FontFilesList();
            foreach (string folder in Directory.GetDirectories(strFolderPath))
            {
                FontFilesData FontFilesDataObj = new FontFilesData();
                FontFilesDataObj.FileFullPath = folder;
                // Replace removes every occurrence of the folder path text. For example,
                // "C:\Fonts\" and "C:\Fonts\Sub" give "Sub".
                FontFilesDataObj.FileName = folder.Replace(strFolderPath, "");
                FontFilesDataObj.Type = FontFilesData.eFileType.FOLDER;

                lstFontFileFoundByPrinter.Add(FontFilesDataObj);
            }

            foreach (string file in Directory.GetFiles(strFolderPath))
            {
                FontFilesData FontFilesDataObj = new FontFilesData();
                FontFilesDataObj.FileFullPath = file;
                FontFilesDataObj.Type = FontFilesData.eFileType.FONT;
                // A new FontData for each file, because GetFontType only sets some fields on some
                // paths.
                FontData fontData = new FontData();
                if (GetFontType(file, ref fontData) == true)
                {
                    FontFilesDataObj.FileName = fontData.FontName;
                    FontFilesDataObj.FontType = fontData.PDLType;
                    FontFilesDataObj.IsPCLSupported = oPrinterData.PCLSupport;
                    FontFilesDataObj.IsPSSupported = oPrinterData.PSSupport;
                    bool IsPCLExist = false, IsPSExist = false;
                    FontFilesDataObj.TTFSupportedConversion = fontData.TTFSupportedConversion;
                    // A printer font matches on its exact name, on the TrimPsFontName form of the
                    // file's name, or, for PS and PSForm entries, on the file's PostScript name.
                    foreach (FMUDataModel.FontData fd in oPrinterData.FontList)
                    {
                        if (fd.FontName.Equals(FontFilesDataObj.FileName) || fd.FontName.Equals(TrimPsFontName(FontFilesDataObj.FileName)) || ((fd.PDLType == FontData.SupportedPDLType.PS || fd.PDLType == FontData.SupportedPDLType.PSForm) && fd.FontName.Equals(fontData.PSFontName)))
                        {
                            // A TrueType file can be converted to both PCL and PS. Each matching
                            // printer copy in one PDL clears that conversion bit, so only the
                            // conversions still missing stay offered.
                            if (FontFilesDataObj.FontType == FontData.SupportedPDLType.TTF)
                            {
                                if (fd.PDLType == FontData.SupportedPDLType.PCL || fd.PDLType == FontData.SupportedPDLType.PCLMacro)
                                {
                                    IsPCLExist = true;
                                    FontFilesDataObj.TTFSupportedConversion &= ~FontData.eTTFSupportedConversion.PCL;
                                }
                                if (fd.PDLType == FontData.SupportedPDLType.PS || fd.PDLType == FontData.SupportedPDLType.PSForm)
                                {
                                    IsPSExist = true;
                                    FontFilesDataObj.TTFSupportedConversion &= ~FontData.eTTFSupportedConversion.PS;
                                }
                                // On a printer with both PS and PCL, a match in one PDL keeps the
                                // scan going while the other conversion is still possible. For
                                // example, after a PCL copy is found with the PS bit still set,
                                // the loop continues. IsExist is set once both copies are found,
                                // once no open conversion is left, or when the matched entry is
                                // itself TTF.
                                if ((IsPCLExist == false || ((FontFilesDataObj.TTFSupportedConversion & FontData.eTTFSupportedConversion.PS) != 0)) &&
                                    oPrinterData.PSSupport && (IsPSExist == false || ((FontFilesDataObj.TTFSupportedConversion & FontData.eTTFSupportedConversion.PCL) != 0)) &&
                                    oPrinterData.PCLSupport && !(IsPSExist && IsPCLExist) && (fd.PDLType != FontData.SupportedPDLType.TTF))
                                {
                                    continue;
                                }
                            }
                            

                            // For every file type except TTF, the first matching printer entry
                            // marks the file as existing.
                            FontFilesDataObj.IsExist = true;
                            break;
                        }
                    }
                    // Applied after the scan whatever matched: a printer without PS loses the PS
                    // conversion, and PS print-job files are marked as existing.
                    if (oPrinterData.PSSupport == false)
                    {
                        FontFilesDataObj.TTFSupportedConversion &= ~FontData.eTTFSupportedConversion.PS;
                        if (fontData.PDLSubType == FontData.SupportedPDLSubType.EXP_PS_File)
                        {
                            FontFilesDataObj.IsExist = true;
                        }
                    }
                    // The same rule for a printer without PCL, applied to the PCL conversion and
                    // to PCL print-job files.
                    if (oPrinterData.PCLSupport == false)
                    {
                        FontFilesDataObj.TTFSupportedConversion &= ~FontData.eTTFSupportedConversion.PCL;
                        if (fontData.PDLSubType == FontData.SupportedPDLSubType.EXP_PCL_File)
                        {
                            FontFilesDataObj.IsExist = true;
                        }
                    }
                    lstFontFileFoundByPrinter.Add(FontFilesDataObj);
                }
            }
            return lstFontFileFoundByPrinter;
        }

        /// <summary>
        /// To delete a font
        /// </summary>
        public int DeleteFont(string pIPAddress, int pFontIndex)
        {
            // We need to delete it from both cache and the printer.
            Cache.RemoveFontList(pIPAddress);

            // The cache entry is dropped before the delete call, so the next ReadPrinterFonts
            // reads the printer again. The interop result is returned unchanged.
            return (new CommInterop.FontUtilityClr().DeleteFontClr(pIPAddress, pFontIndex));
        }

        /// <summary>
        /// To inspect the font type of selected font.
        /// </summary>
        public bool GetFontType(string strFilePath, ref FontData fontData)
        {
            
            bool bSupportOnPrinter = false;
            if (_converterUtil == null)
            {
                _converterUtil = new ConverterUtil();
            }
            ConverterUtil.PrintingFontType PrintingFontType= new ConverterUtil.PrintingFontType();
            StringBuilder pFontName = new StringBuilder(256);
            StringBuilder pPSFontName = new StringBuilder(256);
            // Reset first, so that a file that fails detection never keeps PDL values from an
            // earlier use of the same FontData.
            fontData.PDLType = FontData.SupportedPDLType.Unknown_PDL;
            fontData.PDLSubType = FontData.SupportedPDLSubType.Unknown_PDL;
            // A nonzero result means ConverterUtil did not recognise a font. The file is then
            // accepted only if FontFile recognises it as a print job.
            if (_converterUtil.GetFontTypeName(strFilePath, pFontName, pPSFontName, ref PrintingFontType) != 0)
            {
                FontData.SupportedPDLSubType subType = FontData.SupportedPDLSubType.Unknown_PDL;
                if (FontFile.IsPrintJobFile(strFilePath, ref subType))
                {
                    fontData.PDLType = FontData.SupportedPDLType.EXP;
                    fontData.PDLSubType = subType;
                    // The name is the last segment after a backslash, extension included. For
                    // example, "C:\jobs\a.exp" gives "a.exp". Forward slashes are not split.
                    string[] strTmp = strFilePath.Split('\\');
                    fontData.FontName = strTmp.Last();
                    bSupportOnPrinter = true;
                }
                else
                {
                    bSupportOnPrinter = false;
                }
                return bSupportOnPrinter;
            }
            else
            {
                fontData.FontName = pFontName.ToString();
                fontData.PSFontName = pPSFontName.ToString();
                // A recognised font with an empty name is rejected, and no PDL type is set.
                if (fontData.FontName != null && fontData.FontName != "")
                {
                    bSupportOnPrinter = true;
                }
                else
                {
                    return false;
                }
                // Type codes: 4 is a macro, 3 is PostScript, 2 is PCL, 1 is generic. Any other
                // type returns true with PDLType still Unknown_PDL.
                if (PrintingFontType.Type == 0x04)
                {
                    fontData.PDLType = FontData.SupportedPDLType.PCLMacro;
                    fontData.TTFSupportedConversion = FontData.eTTFSupportedConversion.PCL;
                }


                if (PrintingFontType.Type == 0x03)
                {
                    fontData.PDLType = FontData.SupportedPDLType.PS;
                    fontData.TTFSupportedConversion = FontData.eTTFSupportedConversion.PS;
                    int fontSubtype = PrintingFontType.Subtype;
                    // The 0x8000 bit marks the PFB form, which PrepareForDownloading converts to
                    // PFA. It is stripped here before the subtype is classified; for example,
                    // 0x8001 becomes 1, which is Type 1.
                    if (fontSubtype >= 0x8000)
                    {
                        fontSubtype -= 0x8000;
                    }
                    switch (fontSubtype)
                    {
                        case 0:
                        case 1:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PS_Type1;
                                bSupportOnPrinter = true;
                            }
                            break;
                        case 3:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PS_Type3;
                                bSupportOnPrinter = true;
                            }
                            break;

                        case 42:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PS_Type42;
                                bSupportOnPrinter = true;
                                break;
                            }

                        default:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PS_UnSupported;
                                bSupportOnPrinter = false;
                            }
                            break;
                    }
                }

                if (PrintingFontType.Type == 0x02)
                {
                    fontData.PDLType = FontData.SupportedPDLType.PCL;
                    fontData.TTFSupportedConversion = FontData.eTTFSupportedConversion.PCL;
                    // An unknown subtype keeps PCL but is reported as unsupported.
                    switch (PrintingFontType.Subtype)
                    {
                        case 0:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PCL_Bitmap;
                                break;
                            }
                        case 10:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PCL_Format10;
                                break;
                            }
                        case 20:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PCL_Format20;
                                break;
                            }
                        case 15:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PCL_TrueType;
                                break;
                            }
                        default:
                            {
                                fontData.PDLSubType = FontData.SupportedPDLSubType.PCL_UnSupported;
                                bSupportOnPrinter = false;
                                break;
                            }
                    }
                }

                if (PrintingFontType.Type == 0x01)
                {
                    fontData.PDLType = FontData.SupportedPDLType.TTF;
                    fontData.TTFSupportedConversion = FontData.eTTFSupportedConversion.PCL | FontData.eTTFSupportedConversion.PS;
                    // A TrueType font with vendor code 4 keeps only the PCL conversion.
                    if (PrintingFontType.VendorCode == 4)
                    {
                        fontData.TTFSupportedConversion &= ~FontData.eTTFSupportedConversion.PS;
                    }
                }
                return bSupportOnPrinter;
            }
        }

        /// <summary>
        /// To prepare for font data based on the format of supported pdl.
        /// </summary>
        public eFontErrorCode SendFontToPrinter(PrinterData pPrinterData, FontData pFontData, bool bExportToFile = false, string strExportFilePath = "", FontData.SupportedPDLType FontTypeFlag = FontData.SupportedPDLType.Unknown_PDL)
        {
            bool bPCL, bDiscPCLMacro, bPCLList;
            int nBytesSent = 0;
            int nJobID = 0;

            // The printer's integer settings become booleans, and only the value 1 counts as true.
            if (pPrinterData.PCLFontID == 1)
            {
                bPCL = true;
            }
            else
            {
                bPCL = false;
            }

            if (pPrinterData.PCLMacro == 1)
            {
                bDiscPCLMacro = true;
            }
            else
            {
                bDiscPCLMacro = false;
            }

            if (pPrinterData.nPCLList == 1)
            {
                bPCLList = true;
            }
            else
            {
                bPCLList = false;
            }

            ConverterUtil.PrintingFontType fontType = new ConverterUtil.PrintingFontType();
            StringBuilder FontName = new StringBuilder(256);
            string szFileName = pFontData.FontFilePath;

            // Detection failure is handled by extension: a .prn file becomes an overlay and a .exp
            // file becomes type 8. Every other extension is refused before anything is written.
            if (_converterUtil.GetFontTypeName(szFileName, FontName, ref fontType) != 0)
            {
                if (HasExt(szFileName, EXT_PRN) || HasExt(szFileName, EXT_EXP))
                {
                    if (HasExt(szFileName, EXT_PRN))
                        fontType.Type = (ushort) TYPE_OVERLAY;
                    else
                        fontType.Type = 8;
                }
                else if (!HasExt(szFileName, EXT_PRN) || !HasExt(szFileName, EXT_EXP))
                {
                    return eFontErrorCode.eFileExtentionNotSupprted;
                }
            }

            string szFontName = FontName.ToString();
            List<string> lstFiles = new List<string>();

            string szPrnFileName = "";
            string szPCLFileName = "";
            int ret;

            // When exporting, both the PCL and the PS output aim at the export path. The writers
            // keep a path only if it contains ".exp", and redirect any other path to the temp
            // print file.
            if (bExportToFile)
            {
                szPrnFileName = strExportFilePath;
                szPCLFileName = strExportFilePath;
            }

            ret = PrepareForDownloading(szFileName, szFontName, fontType, bExportToFile, bPCL, bPCLList, bDiscPCLMacro, pPrinterData, pFontData, ref szPCLFileName, ref szPrnFileName, FontTypeFlag);

            // Error results stop here. Success and DIRECT_DOWNLOAD_FILE go on to collect the files
            // to send.
            switch (ret)
            {
                case INVALID_PS_FILE:
                    return eFontErrorCode.eInvalidPSFile;

                case INVALID_TTF_FILE:
                    return eFontErrorCode.eInvalidTTFFile;

                case INVALID_PCL_FILE:
                    return eFontErrorCode.eInvalidPCLFile;

                case INVALID_FONT_FILE:
                    return eFontErrorCode.eInvalidFontFile;

                case INVALID_MACRO_FILE:
                    return eFontErrorCode.eInvalidMacroFile;

                case DIRECT_DOWNLOAD_FILE:
                    lstFiles.Add(szFileName);
                    break;
                default:
                    break;
            }

            // An export only writes its file. Nothing is sent, not even a direct-download file.
            if (!bExportToFile)
            {
                
                if (szPCLFileName.Length > 0)
                {
                    lstFiles.Add(szPCLFileName);
                }
                // A PCL and PS job written into one file is sent once.
                if (szPrnFileName.Length > 0 && szPrnFileName != szPCLFileName)
                {
                    lstFiles.Add(szPrnFileName);
                }

                foreach (var file in lstFiles)
                {
                    // Connectivity 2 sends to the IP address, by raw port 9100 when lPort9100 is 1
                    // and by LPR otherwise. Any other value prints through the named spooler
                    // queue.
                    if (pPrinterData.nConnectivity == 2)
                    {
                        if (pPrinterData.lPort9100 == 1)
                        {
                            nBytesSent = SendToPrinter.Port9100Print(pPrinterData.IPAddress, file);
                        }
                        else
                        {
                            nBytesSent = SendToPrinter.LPRPrint(pPrinterData.IPAddress, file, "FMU", nJobID);
                        }

                        // A send that reports zero bytes stops at once, and any remaining files in
                        // the list are not sent.
                        if (nBytesSent == 0)
                        {
                            return eFontErrorCode.eSendFailed;
                        }
                    }
                    else
                    {
                        // The spooler call's result is not checked, so this path always ends in
                        // eSuccess.
                        SendToPrinter.SendBySpooler(pPrinterData.PrinterQueueName, file);
                    }
                }
            }
            return eFontErrorCode.eSuccess;
        }

        /// <summary>
        /// To renew the Font name that before not support fontnames with spaces for Others
        /// </summary>
        public string TrimPsFontName(string strFontName)
        {
            // Joins words so that only the last gap becomes a hyphen. For example, "Times New
            // Roman" has its last space at 9; inserting "-" there gives "Times New- Roman", and
            // removing spaces gives "TimesNew-Roman". A name with a single word is returned
            // trimmed and otherwise unchanged.
            strFontName = strFontName.Trim();
            int pos = strFontName.LastIndexOf(" ");
            if (pos > 0)
            {
                strFontName = strFontName.Insert(pos, "-");
                strFontName = strFontName.Replace(" ", "");
            }
            return strFontName;
        }
        #endregion 

        #region "Private Methods"
        /// <summary>
        /// Converts the file where needed and writes the wrapped job through the two writers. It
        /// returns one of the private result codes or 0. The output paths come back through the ref
        /// parameters, and the caller passes its PCL-list flag in as bIsNSeries.
        /// </summary>
        private int PrepareForDownloading(string szFileName,
                string szFontName, ConverterUtil.PrintingFontType FontType,
                bool bExportToFile,
                bool bPCLFontID,
                bool bIsNSeries,
                bool bDiscPCLMacro,
                PrinterData pPrinterData,
                FontData pFontData,
                ref string strPCLFilePath, ref string strPrnFilePath,
                FontData.SupportedPDLType FontTypeFlag = FontData.SupportedPDLType.Unknown_PDL)
        {
            bool APPEND_FLAG;
            string szTempFileName = "";
            int ret = 0;
            bool bFontNameRenewed = false;

            // When a printer that supports flash but has no disk asks for the flash fallback,
            // destination is set to 0.
            if (pPrinterData.SupportFlashIfNoHDD == 1 && !pPrinterData.HDDSupport && pPrinterData.FlashSupport)
            {
                destination = 0;
            }

            if (FontType.Type == TYPE_OVERLAY)
            {
                // An overlay's name is its numeric FontID, so the macro branch below can convert
                // it back with Convert.ToInt32.
                szFontName = pFontData.FontID.ToString();
                string szTempMacroFilePath = System.IO.Path.GetTempPath() + "tmpMacroFile.tmp";
                _converterUtil.ConvertPrnToMacro(szFileName, szTempMacroFilePath, pFontData.FontID, pPrinterData.ModelName);

                // Latin 1 keeps every byte, so binary raster data reaches the printer unchanged.
                string fileTxtPrn = System.IO.File.ReadAllText(szFileName, Encoding.GetEncoding(28591));
                string szTempPrnFilePath = System.IO.Path.GetTempPath() + "tmpFile.tmp";

                // Removes the 8 characters that start at the last '@'. A file without '@' gives
                // LastIndexOf -1, and Substring(0, -1) then throws ArgumentOutOfRangeException.
                int nLastAtIndex = fileTxtPrn.LastIndexOf('@');
                string strSection1 = fileTxtPrn.Substring(0, nLastAtIndex);
                string strSection2 = fileTxtPrn.Substring(nLastAtIndex + 8);
                System.IO.File.WriteAllText(szTempPrnFilePath, strSection1 + strSection2, Encoding.GetEncoding(28591));

                szFileName = szTempPrnFilePath;

                System.IO.File.Delete(szTempMacroFilePath);
                // From here on the overlay follows the macro path, using the cut-down temp copy
                // instead of the original .prn.
                FontType.Type = 0x04;
            }

            if (FontType.Type == 0x04)  // Start PCL file downloading 
            {
                // strDlg starts empty, so an empty font name always ends in INVALID_MACRO_FILE.
                if (szFontName.Length <= 0)
                {
                    bFontNameRenewed = true;
                    
                    string strDlg = "";

                    if (strDlg.Length > 0)
                    {
                        szFontName = strDlg;
                        if (!bExportToFile)
                        {
                            strPCLFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
                        }

                        APPEND_FLAG = true;
                        if (ret == 0)
                        {
                            SendPCLFontsToFILE(szFileName, szFontName, false,
                                    APPEND_FLAG, destination,
                                    pFontData.FontID, bPCLFontID, bDiscPCLMacro, bFontNameRenewed, pPrinterData, ref strPCLFilePath);

                        }
                        return ret;
                    }
                    else
                    {
                        return INVALID_MACRO_FILE;                       
                    }
                }
                else
                {
                    bFontNameRenewed = false;
                    if (!bExportToFile)
                    {
                        strPCLFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
                    }

                    // The font name must be a decimal integer here, or Convert.ToInt32 throws
                    // FormatException. The parsed value also overwrites the caller's FontID.
                    pFontData.FontID = Convert.ToInt32(szFontName);
                    
                    APPEND_FLAG = true;
                    if (ret == 0)
                    {
                        // The export flag goes into the writer's append slot, and the true set
                        // above goes into its bIsMacro slot. This selects macro framing, and the
                        // export file is appended to.
                        SendPCLFontsToFILE(szFileName, szFontName, bExportToFile,
                                APPEND_FLAG, destination,
                                pFontData.FontID, bPCLFontID, bDiscPCLMacro, bFontNameRenewed, pPrinterData, ref strPCLFilePath);
                    }
                    if (File.Exists(szTempFileName))
                    {
                        File.Delete(szTempFileName);
                    }
                    return ret;
                }
            }
            else if (FontType.Type == 0x03)    // Start PSFonts Downloading file 
            {
                // When not exporting, the PS output goes to the shared temp print file.
                if (!bExportToFile)
                {
                    strPrnFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
                }

                if (FontType.Subtype >= 0x8000)            // Start PFBtoPFA Font convert
                {
                    string tmpPfaPFBPath = System.IO.Path.GetTempPath() + "tmpPfa.tmp";
                    // A nonzero result from PfbToPFA is a failed conversion. The partial temp file
                    // is deleted before the error is returned.
                    if (_converterUtil.PfbToPFA(szFileName, tmpPfaPFBPath) != 0)
                    {
                        System.IO.File.Delete(tmpPfaPFBPath);
                        return INVALID_PS_FILE;
                    }
                    // Send File to Printer
                    if (ret == 0)
                    {
                        // The export flag fills the writer's append slot, so a send overwrites the
                        // temp file and an export appends to the export file.
                        SendPSFontsToFILE(tmpPfaPFBPath, szFontName, bExportToFile,
                                destination, bIsNSeries, ref strPrnFilePath);
                    }
                    System.IO.File.Delete(tmpPfaPFBPath);

                    return ret;
                }
                else     // OpenType font program instructions to be embedded in a PostScript Language print job.
                {
                    if (ret == 0)
                    {
                        SendPSFontsToFILE(szFileName, szFontName, bExportToFile,
                                destination, bIsNSeries, ref strPrnFilePath);
                    }
                    return ret;
                }
            }
            else if (FontType.Type == 0x02)    //  Start PCLFonts downloading 
            {
                // This false lands in the writer's bIsMacro slot, which gives font framing with
                // the PJL job header.
                APPEND_FLAG = false;
                if (ret == 0)
                {
                    SendPCLFontsToFILE(szFileName, szFontName, bExportToFile,
                            APPEND_FLAG, destination, pFontData.FontID, bPCLFontID, bDiscPCLMacro, bFontNameRenewed, pPrinterData, ref strPCLFilePath);
                }
                return ret;
            }
            else if (FontType.Type == 0x01)    // OpenType font with TrueType data to be embedded into a PostScript Level 2-compatible print job.
            {
                // FontTypeFlag picks the target for a generic font: PS gives PFA, PCL gives PCL,
                // and a target of PSANDPCL gives both. With none of these
                // the code falls through to the extension check.
                if (FontTypeFlag == FontData.SupportedPDLType.PS)
                {
                    string tmpPubPrnFilePath = "";

                    if (!bExportToFile)
                    {
                        tmpPubPrnFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
                        strPrnFilePath = tmpPubPrnFilePath;
                    }

                    // The same variable is reused for the PFA conversion output. The print path
                    // has already been copied into strPrnFilePath.
                    tmpPubPrnFilePath = System.IO.Path.GetTempPath() + "tmpPfa.tmp";
                    if (_converterUtil.TtfToPFA(szFileName, tmpPubPrnFilePath) != 0)
                    {
                        System.IO.File.Delete(tmpPubPrnFilePath);
                        return INVALID_TTF_FILE;
                    }
                    StringBuilder fName = new StringBuilder(256);

                    // The name is read again from the converted PFA and used only if it is not
                    // empty. Otherwise the original name is kept.
                    if (_converterUtil.GetFontTypeName(tmpPubPrnFilePath, fName, ref FontType) != 0)
                    {
                        System.IO.File.Delete(tmpPubPrnFilePath);
                        return INVALID_TTF_FILE;
                    }
                    if (fName.Length != 0)
                        szFontName = fName.ToString();

                    //Send Printer
                    SendPSFontsToFILE(tmpPubPrnFilePath, szFontName, bExportToFile,
                                destination, bIsNSeries, ref strPrnFilePath);

                    System.IO.File.Delete(tmpPubPrnFilePath);

                    // Success is returned whatever SendPSFontsToFILE reports, for example false
                    // when the PFA file is missing.
                    return (int)eFontErrorCode.eSuccess;
                }
                else if (FontTypeFlag == FontData.SupportedPDLType.PCL)
                {
                    // When sending, the listed models try a direct-download job first; a -1 result
                    // falls back to normal TrueType-to-PCL conversion. An export file is never a
                    // direct-download job, so an export always converts.
                    if (!bExportToFile && (pPrinterData.ModelName.IndexOf("7428") > -1||
                          pPrinterData.ModelName.IndexOf("7425") > -1 || pPrinterData.ModelName.IndexOf("7435") > -1||
                         pPrinterData.ModelName.IndexOf("7120") > -1 || pPrinterData.ModelName.IndexOf("Color 560") > -1||
                         pPrinterData.ModelName.IndexOf("7345") > -1 || pPrinterData.ModelName.IndexOf("7328") > -1 ||
                         pPrinterData.ModelName.IndexOf("7335") > -1 || pPrinterData.ModelName.IndexOf("7232") > -1 ||
                         pPrinterData.ModelName.IndexOf("7242") > -1 || pPrinterData.ModelName.IndexOf("Color 550") > -1 ||
                         pPrinterData.ModelName.IndexOf("5222") > -1 || pPrinterData.ModelName.IndexOf("5225") > -1 || pPrinterData.ModelName.IndexOf("5230") > -1 || pPrinterData.ModelName.IndexOf("Phaser 6280") > -1 || pPrinterData.ModelName.IndexOf("7125") > -1 ||
                        pPrinterData.ModelName.IndexOf("D95") > -1 || pPrinterData.ModelName.IndexOf("D110") > -1 || pPrinterData.ModelName.IndexOf("D125") > -1
                        ))
                    {
                        //TtfDirectDownloadFormat() for Andale*.ttf garbled fix
                        string tempFileName = System.IO.Path.GetTempPath() + "dwnAndaleTTF.prn";
                        // The direct-download job goes to its own temp file. On success this path
                        // is what SendFontToPrinter sends.
                        strPCLFilePath = tempFileName;
                        // TtfDirectDownloadFormat returns 0 when it wrote the job and -1
                        // otherwise. A -1 leads to the normal conversion below.
                        if (TtfDirectDownloadFormat(tempFileName, szFileName) != -1)
                        {
                            return (int)eFontErrorCode.eSuccess;
                        }
                    }

                    if (!bExportToFile)
                    {
                        strPCLFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
                    }

                    string szTempPubFilePath = System.IO.Path.GetTempPath() + "tmpPcl.tmp";
                    // PCLFormat16Support is passed on to the converter. A nonzero result is a
                    // failed conversion.
                    if (_converterUtil.TtfToPCL(szFileName, szTempPubFilePath, pPrinterData.PCLFormat16Support) != 0)
                    {
                        System.IO.File.Delete(szTempPubFilePath);
                        return INVALID_TTF_FILE;
                    }

                    APPEND_FLAG = false;
                    if (ret == 0)
                    {
                        SendPCLFontsToFILE(szTempPubFilePath, szFontName,
                        bExportToFile, APPEND_FLAG, destination,
                        pFontData.FontID, bPCLFontID, bDiscPCLMacro, bFontNameRenewed, pPrinterData, ref strPCLFilePath);
                    }
                    System.IO.File.Delete(szTempPubFilePath);

                    return ret;
                }
                else if (pFontData.TargetPDLType == FontData.SupportedPDLType.PSANDPCL)
                {
                    if (!bExportToFile)
                    {
                        string szTempPCLFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
                        strPCLFilePath = szTempPCLFilePath;
                        // Both jobs are appended below, so a file left by an earlier send goes first.
                        System.IO.File.Delete(szTempPCLFilePath);
                    }

                    string szTempPubFilePath = System.IO.Path.GetTempPath() + "tmpPcl.tmp";
                    if (_converterUtil.TtfToPCL(szFileName, szTempPubFilePath, pPrinterData.PCLFormat16Support) != 0)
                    {
                        System.IO.File.Delete(szTempPubFilePath);
                        return INVALID_TTF_FILE;
                    }
                    APPEND_FLAG = false;
                    if (ret == 0)
                    {
                        // Forcing this flag to true makes both the PCL write and the PS write
                        // below append to the same temp file. SendFontToPrinter then sees equal
                        // paths and sends that file once.
                        bExportToFile = true;
                        SendPCLFontsToFILE(szTempPubFilePath, szFontName,
                        bExportToFile, APPEND_FLAG, destination,
                        pFontData.FontID, bPCLFontID, bDiscPCLMacro, bFontNameRenewed, pPrinterData, ref strPCLFilePath);
                    }
                    System.IO.File.Delete(szTempPubFilePath);

                    // This is skipped after the flag was forced to true. strPrnFilePath keeps the
                    // caller's value, and SendPSFontsToFILE redirects any path without ".exp" to
                    // the same temp print file.
                    if (!bExportToFile)
                    {
                        strPrnFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
                    }

                    // The same temp name is reused for the PFA output once the PCL copy has been
                    // deleted.
                    szTempPubFilePath = System.IO.Path.GetTempPath() + "tmpPcl.tmp";
                    if (_converterUtil.TtfToPFA(szFileName, szTempPubFilePath) != 0)
                    {
                        System.IO.File.Delete(szTempPubFilePath);
                        return INVALID_TTF_FILE;
                    }

                    StringBuilder fName = new StringBuilder(256);
                    if (_converterUtil.GetFontTypeName(szTempPubFilePath, fName, ref FontType) != 0)
                    {
                        System.IO.File.Delete(szTempPubFilePath);
                        return INVALID_TTF_FILE;
                    }
                    szFontName = fName.ToString();
                    if (ret == 0)
                    {
                        SendPSFontsToFILE(szTempPubFilePath, szFontName,
                                bExportToFile, destination, bIsNSeries, ref strPrnFilePath);
                    }
                    return ret;
                }
            }

            //Unknown Font Type. By Extension.
            if (HasExt(szFileName, EXT_EXP))
            {
                return DIRECT_DOWNLOAD_FILE;
            }
            else if (HasExt(szFileName, EXT_FRM))
            {
                return INVALID_PS_FILE;
            }
            return (int)eFontErrorCode.eSuccess;
        }

        private bool HasExt(string szFilename, string szExt)
        {
            // Case-sensitive, culture-sensitive suffix test. A file name equal to the extension
            // alone also matches.
            return szFilename.EndsWith(szExt);
        }

        /// <summary>
        /// The third parameter decides only between appending and overwriting. It returns false
        /// without writing when the source file is missing, and true after writing.
        /// </summary>
        private bool SendPSFontsToFILE(string lpcszFileName, string lpszFontName,
                bool APPEND_FLAG,
                int destination, bool bIsNSeries, ref string strPrnFilePath)
        {
            string szStartString = "";
            string szEndString = "";
            if (!System.IO.File.Exists(lpcszFileName))
            {
                return false;
            }

            // Only a path containing ".exp" is kept. Every other path, including an empty one,
            // becomes the temp print file, and the caller sees the change through ref.
            if (strPrnFilePath.IndexOf(".exp") == -1)
            {
                strPrnFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
            }
            string szTempOffset = "";
            switch (destination)
            {
                // Disk form, for example strDiskDownload + "(Courier)download_font\r\n" +
                // "_FontDownload_\n", followed by the font text and the end marker.
                case 0:
                    szStartString = string.Format("{0} ({1})download_font\r\n{2}",
                         strDiskDownload, lpszFontName, this.strStartString);
                    break;
                case 1:
                    if (bIsNSeries == true)
                    {
                        szStartString = strFlashDownload4NP1;
                        szTempOffset = string.Format("/fd(%%cartridge%%fonts/{0}) (w) file def\r\n", lpszFontName);
                        szStartString = szStartString + szTempOffset + strFlashDownload4NP2;
                    }
                    else
                    {
                        szStartString = string.Format("{0} ({1})download_font\r\n{2}",
                            strFlashDownload, lpszFontName, this.strStartString);
                    }
                    break;
                case 2:
                    szStartString = strRAMDownload;
                    break;
            }

            // The whole font is read as text with File.ReadAllText's default decoding, unlike the
            // PCL writer's byte copy. The start string, font text and end string are then written
            // in one call.
            string fileTxt = System.IO.File.ReadAllText(lpcszFileName);
            switch (destination)
            {
                case 0:
                    szEndString = strEndString;
                    break;
                case 1:
                    if (bIsNSeries == true)
                    {
                        szEndString = "\r\n";
                    }
                    else
                    {
                        szEndString = strEndString;
                    }
                    break;
                case 2:
                    szEndString = "\r\n";
                    break;
            }

            if (APPEND_FLAG == true)
            {
                // AppendAllText creates the file when it is missing.
                System.IO.File.AppendAllText(strPrnFilePath, (szStartString + fileTxt + szEndString));
            }
            else
            {
                System.IO.File.WriteAllText(strPrnFilePath, (szStartString + fileTxt + szEndString));
            }
            return true;
        }

        /// <summary>
        /// Writes one PCL job in three steps: an ASCII header with PJL and ID commands, a raw byte
        /// copy of the source, and a closing sequence. The declared download size must count the
        /// PCL ID commands that sit inside the downloaded data.
        /// </summary>
        private bool SendPCLFontsToFILE(string lpcszFileName,
            string lpszFontName,
            bool APPEND_FLAG,
            bool bIsMacro, int destination, int FontMacroID, bool bPCLFontID, bool bDiscPCLMacro, bool bAddPCLMacroID, PrinterData pPrinterData, ref string strPCLFilePath)
        {
            string szStartString = "";
            string szTempOffset = "";
            // FileInfo.Length throws FileNotFoundException when the source is missing. The size is
            // read before anything is written.
            System.IO.FileInfo fi = new System.IO.FileInfo(lpcszFileName);
            long lFileSize = fi.Length;

            // The extra bytes equal the ID commands added around the data. A font adds ESC*c{id}D
            // and ESC*c5F, 9 plus the ID's digits, so a 1000-byte font with ID 12 declares 1011. A
            // macro that is not on disc adds ESC&f{id}y0X and ESC&f{id}y1x10X, 15 plus twice the
            // digits. The closing UEL is not counted.
            if (bPCLFontID && destination != 0x02)
            {
                szTempOffset = FontMacroID.ToString();
                if (!bIsMacro || (
                        pPrinterData.ModelName.IndexOf("6605") <= -1 &&
                        pPrinterData.ModelName.IndexOf("6600") <= -1 &&
                        pPrinterData.ModelName.IndexOf("3610") <= -1 &&
                        pPrinterData.ModelName.IndexOf("3615") <= -1))
                {
                    if (bIsMacro)
                    {
                        if (!bDiscPCLMacro)
                        {
                            lFileSize += 15 + 2 * szTempOffset.Length;
                        }
                        if (bAddPCLMacroID && bDiscPCLMacro)
                        {
                            lFileSize += 4 + szTempOffset.Length;
                        }
                    }
                    else
                    {
                        lFileSize += 9 + szTempOffset.Length;
                    }
                }
            }

            // The trimmed name is what appears in the PJL NAME path.
            lpszFontName = lpszFontName.Trim();

            string dllEscXRXOn_JobSheet_String = "";
            string szDownloadCommands = "";
            // Fonts always get the UEL, the PJL header and job comment lines. Macros on the four
            // listed models get only UEL and @PJL, and macros on other models get no header.
            if (!bIsMacro)
            {
                dllEscXRXOn_JobSheet_String = string.Format("\x1B%-12345X@PJL\n@PJL COMMENT XRXbegin\n@PJL COMMENT OID_ATT_START_SHEET OID_VAL_JOB_SHEET_NONE\n@PJL COMMENT OID_ATT_ACCOUNTING_INFORMATION \"FMUUSER|042FMUACCOUNT\"\n@PJL COMMENT XRXend\n");
            }
            else if (pPrinterData.ModelName.IndexOf("6605") > -1 ||
                pPrinterData.ModelName.IndexOf("6600") > -1 ||
                pPrinterData.ModelName.IndexOf("3610") > -1 ||
                pPrinterData.ModelName.IndexOf("3615") > -1)
            {
                dllEscXRXOn_JobSheet_String = string.Format("\x1B%-12345X@PJL\n");
            }
            // Destination 0 creates the pcl directories on volume 0. Destination 1 uses volume 1,
            // except for the four listed models, which use volume 0. RAM (2) has no filesystem
            // commands.
            switch (destination)
            {
                case 0:
                    if (bIsMacro)
                    {
                        szDownloadCommands = string.Format(
                            "@PJL FSMKDIR NAME=\"0:\\pcl\"\r\n@PJL FSMKDIR NAME=\"0:\\pcl\\macros\"\r\n@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"0:\\pcl\\macros\\{0}\" SIZE={1}\r\n",
                               lpszFontName,
                                lFileSize);
                    }
                    else
                    {
                        szDownloadCommands = string.Format(
                            "@PJL FSMKDIR NAME=\"0:\\pcl\"\r\n@PJL FSMKDIR NAME=\"0:\\pcl\\fonts\"\r\n@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"0:\\pcl\\fonts\\{0}\" SIZE={1}\r\n",
                                lpszFontName,
                                lFileSize);
                    }
                    break;
                case 1:
                    if (bIsMacro)
                    {
                        if (pPrinterData.ModelName.IndexOf("6605") > -1 ||
                            pPrinterData.ModelName.IndexOf("6600") > -1 ||
                            pPrinterData.ModelName.IndexOf("3610") > -1 ||
                            pPrinterData.ModelName.IndexOf("3615") > -1)
                        {
                            szDownloadCommands = string.Format(
                               "@PJL FSMKDIR NAME=\"0:\\pcl\"\r\n@PJL FSMKDIR NAME=\"0:\\pcl\\macros\"\r\n@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"0:\\pcl\\macros\\{0}\" SIZE={1}\r\n",
                                     lpszFontName,
                                     lFileSize);
                        }
                        else
                        {
                            szDownloadCommands = string.Format(
                                "@PJL FSMKDIR NAME=\"1:\\pcl\\fonts\"\r\n@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"1:\\pcl\\macros\\{0}\" SIZE={1}\r\n",
                                    lpszFontName,
                                    lFileSize);
                        }
                    }
                    else
                    {
                        if (pPrinterData.ModelName.IndexOf("6605") > -1 || pPrinterData.ModelName.IndexOf("6600") > -1 || pPrinterData.ModelName.IndexOf("3610") > -1 || pPrinterData.ModelName.IndexOf("3615") > -1)
                        {
                            szDownloadCommands = string.Format(
                                "@PJL FSMKDIR NAME=\"0:\\pcl\" FSMKDIR NAME=\"0:\\pcl\\fonts\"\r\n@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"0:\\pcl\\fonts\\{0}\" SIZE={1}\r\n",
                                lpszFontName,
                                lFileSize);
                        }
                        else
                        {
                            szDownloadCommands = string.Format(
                                 "@PJL FSMKDIR NAME=\"1:\\pcl\\fonts\"\r\n@PJL FSDOWNLOAD FORMAT:BINARY NAME=\"1:\\pcl\\fonts\\{0}\" SIZE={1}\r\n",
                                    lpszFontName,
                                    lFileSize);
                        }
                    }
                    break;
                case 2:
                    break;
                default:
                    break;
            }
            // Same rule as the PS writer: an export path must contain ".exp" to be kept.
            if (strPCLFilePath.IndexOf(".exp") == -1)
            {
                strPCLFilePath = System.IO.Path.GetTempPath() + "tmpPrintFile.tmp";
            }
            //-------Start to  write file-------//
            szStartString += dllEscXRXOn_JobSheet_String;

            if (bIsMacro == false && dllEscXRXOn_JobSheet_String.Length == 0)
                return false;

            // The FSDOWNLOAD command, and the SIZE it declares, is left out for RAM.
            if (destination != 0x02)
            {
                szStartString += szDownloadCommands;
            }

            // Standard PCL ID commands: ESC&f{id}y sets the macro ID and 0X starts its definition,
            // and ESC*c{id}D assigns the font ID. A macro on disc gets only the ID, and only when
            // bAddPCLMacroID is set.
            if (bPCLFontID)
            {
                if (bIsMacro)
                {
                    if (pPrinterData.ModelName.IndexOf("6605") <= -1 &&
                        pPrinterData.ModelName.IndexOf("6600") <= -1 &&
                        pPrinterData.ModelName.IndexOf("3610") <= -1 &&
                        pPrinterData.ModelName.IndexOf("3615") <= -1 && !bDiscPCLMacro)
                    {
                        szStartString += string.Format("\x1b&f{0}y0X", FontMacroID);
                    }
                    if (bAddPCLMacroID && bDiscPCLMacro)
                    {
                        szStartString += string.Format("\x1b&f{0}y", FontMacroID);
                    }
                }
                else
                {
                    szStartString += string.Format("\x1B*c{0}D", FontMacroID);
                }
            }
            if (APPEND_FLAG)
            {
                // ASCII encoding turns any character above 127, for example in the font name, into
                // '?'.
                System.IO.File.AppendAllText(strPCLFilePath, (szStartString), Encoding.ASCII);
            }
            else
            {
                System.IO.File.WriteAllText(strPCLFilePath, (szStartString), Encoding.ASCII);
            }

            szStartString = "";

            // The source is copied as raw bytes in 1024-byte blocks, so binary font data goes
            // through without any text encoding.
            int nChunkSize = 1024;
            using (FileStream fs = new FileStream(lpcszFileName, FileMode.Open, FileAccess.Read))
            {
                FileStream pstmPrint = new FileStream(strPCLFilePath, FileMode.Append, FileAccess.Write);
                using (BinaryReader br = new BinaryReader(fs, new ASCIIEncoding()))
                {
                    BinaryWriter bw = new BinaryWriter(pstmPrint, new ASCIIEncoding());

                    byte[] bytes = br.ReadBytes(nChunkSize);
                    while (bytes.Length != 0)
                    {
                        bw.Write(bytes);
                        bytes = br.ReadBytes(nChunkSize);
                    }
                }
                pstmPrint.Close();
                fs.Close();
            }


            string szEndString = "";

            // Standard PCL closing: 1X ends a macro definition and 10X makes it permanent, ESC*c5F
            // makes a font permanent, and the UEL ends the job. The two macro variants differ only
            // in the case of the x between 1 and 10.
            if (bPCLFontID)
            {
                if (bIsMacro)
                {
                    if (pPrinterData.ModelName.IndexOf("6605") > -1 ||
                        pPrinterData.ModelName.IndexOf("6600") > -1 ||
                        pPrinterData.ModelName.IndexOf("3610") > -1 ||
                        pPrinterData.ModelName.IndexOf("3615") > -1)
                    {
                        szEndString = string.Format("\x1B%-12345X");
                    }
                    else
                    {
                        if (!bDiscPCLMacro)
                        {
                            if (pPrinterData.ModelName.IndexOf("4620") > -1 ||
                                   pPrinterData.ModelName.IndexOf("4600") > -1 ||
                                   pPrinterData.ModelName.IndexOf("4250") > -1 ||
                                   pPrinterData.ModelName.IndexOf("4260") > -1 ||
                                   pPrinterData.ModelName.IndexOf("3635") > -1 ||
                                   pPrinterData.ModelName.IndexOf("4150") > -1 ||
                                   pPrinterData.ModelName.IndexOf("3730") > -1 ||
                                   pPrinterData.ModelName.IndexOf("3740") > -1)
                            {
                                szEndString = string.Format("\x1b&f{0}y1X10X\x1B%-12345X", FontMacroID);
                            }
                            else
                            {
                                szEndString = string.Format("\x1b&f{0}y1x10X\x1B%-12345X", FontMacroID);	//For the others
                            }
                        }
                        else
                        {
                            szEndString = string.Format("\x1B%-12345X");
                        }
                    }
                }
                else
                {
                    szEndString = string.Format("\x1B*c5F\x1B%-12345X");
                }
            }
            else
            {
                szEndString = string.Format("\x1B%-12345X");
            }
            // AppendAllText uses UTF-8 without a BOM. The closing strings are plain ASCII, so the
            // bytes written are the same.
            System.IO.File.AppendAllText(strPCLFilePath, (szEndString));

            return true;
        }

        /// <summary>
        /// Writes a PJL direct-download job for a small set of TrueType files to the output path
        /// filename. It returns 0 when the job was written and -1 when the file does not qualify.
        /// </summary>
        private int TtfDirectDownloadFormat(string filename, string fontFileName)
        {
            int argNum = 0;
            string argument = "";
            string[] arg = { fontFileName };
            string newFileName = "";
            string fontName = "";

            // The output file must already exist, or the result is -1. WriteAllText later replaces
            // its contents.
            if (!File.Exists(filename))
            {
                return -1;
            }

            // argument is empty here, so Contains is true only for an empty fontFileName. Any
            // other path takes the first branch.
            if (!argument.Contains(arg[argNum]))
            {
                argument += "\\";
                newFileName = argument;
                argument = arg[argNum];
                // Removes each "FD:" and one backslash that follows it. For example,
                // "FD:\ANMDJ.ttf" becomes "ANMDJ.ttf", which is used as the source path.
                if (argument.Contains("FD:"))
                {
                    string cleanCommands = "";
                    int i = 0;
                    char[] delchr = argument.ToCharArray();
                    while(argument.Length > i)
                    {
                        if(delchr[i] == 'F' && delchr[i+1] == 'D' && delchr[i+2] == ':')
                        {
                            i = i + 3;
                            if(delchr[i] == '\\')
                                i++;
                        }
                        else
                        {
                            cleanCommands+= delchr[i];
                            i++;
                        }
                    }
                    // The font name runs from "ANMD" to the end. For example, "C:\f\ANMDK.ttf"
                    // gives "ANMDK.ttf".
                    int fileIndex = cleanCommands.IndexOf("ANMD");
                    if (fileIndex > -1)
                        fontName = cleanCommands.Substring(fileIndex);
                    argument = cleanCommands;
                }
                else
                {
                    if (!arg[argNum].Contains("ANMD"))
                    {
                        argNum += 1;
                        return -1;
                    }
                    int fileIndex = arg[argNum].IndexOf("ANMD");
                    if (fileIndex > -1)
                        fontName = arg[argNum].Substring(fileIndex);
                }
            }
            else
            {
                argNum = 0;
                if (!arg[argNum].Contains("ANMD"))
                {
                    argNum += 1;
                    return -1;
                }
                int fileIndex = arg[0].IndexOf("ANMD");
                if (fileIndex > -1)
                    fontName = arg[0].Substring(fileIndex);
            }
            argNum += 1;
            // Only these four file names qualify. Every other TrueType file gets -1 and goes
            // through normal PCL conversion.
            if (argument.Contains("ANMDJ.ttf") || argument.Contains("ANMDK.ttf") || argument.Contains("ANMDS.ttf") || argument.Contains("ANMDT.ttf"))
            {
                // The PJL header declares the source file's byte length as SIZE and stores the
                // file as the extracted name on volume 0.
                string outputString = "\x1B%-12345X@PJL FSMKDIR NAME =\"0:\\fonts\"\r\n@PJL FSDOWNLOAD FORMAT:\r\n                BINARY SIZE =";
                FileInfo fi = new FileInfo(argument);
                long sz = fi.Length;
                string size = sz.ToString();
                outputString += size;
                string NAME = " NAME = \"0:\\fonts\\";
                outputString += NAME + fontName + "\"";
                File.WriteAllText(filename, outputString + "\n", Encoding.ASCII);

                int nChunkSize = 1024;
                // The font bytes follow the header unchanged, with the same 1024-byte block copy
                // that the PCL writer uses.
                using (FileStream fs = new FileStream(argument, FileMode.Open, FileAccess.Read))
                {
                    FileStream pstmPrint = new FileStream(filename, FileMode.Append, FileAccess.Write);
                    using (BinaryReader br = new BinaryReader(fs, new ASCIIEncoding()))
                    {
                        BinaryWriter bw = new BinaryWriter(pstmPrint, new ASCIIEncoding());

                        byte[] bytes = br.ReadBytes(nChunkSize);
                        while (bytes.Length != 0)
                        {
                            bw.Write(bytes);
                            bytes = br.ReadBytes(nChunkSize);
                        }
                    }
                    pstmPrint.Close();
                    fs.Close();
                }
                argument = newFileName;
                return 0;
            }
            else
                return -1;
        }
        #endregion

        #region "private methods"
        /// <summary>
        /// Asks the printer for its font list through the interop layer, passing the three indexes
        /// unchanged, and turns the result into FontListData with counts per PDL.
        /// </summary>
        private FontListData ReaderFonts_Internal(string pIPAddress, int pStartingIndex, int pFalshIndex, int pNameIndex)
        {
            FontListData lstFDU = new FontListData();
            lstFDU.PSFontsCount = 0;
            lstFDU.PCLFontsCount = 0;
            lstFDU.PCLMacroFontsCount = 0;
            lstFDU.IsFontsLoaded = false;

            CommInterop.FontUtilityClr api = new CommInterop.FontUtilityClr();
            CommInterop.FontListClr listFontClr = api.GetPrinterFontListClr(pIPAddress, pStartingIndex, pFalshIndex, pNameIndex);

            Logger.Log(pIPAddress + "GetFonts Call...");

            foreach (CommInterop.FontDataClr f in listFontClr)
            {
                // FontName may be null, so it is trimmed only when present. Entries with a null or
                // blank name are dropped.
                String trimmedName = f.FontName;
                if(f.FontName != null)
                    trimmedName = f.FontName.Trim();

                if (f.FontName != null && trimmedName.Length > 0)
                {

                    // The stored name is left untrimmed. The PDL, storage and persistence values
                    // are cast directly from the interop integers.
                    FontData objFontData = new FontData
                    {
                        FontName = f.FontName,
                        CopyRight = f.CopyRight,
                        FontID = f.FontID,
                        Index = f.Index,
                        PDLType = (FontData.SupportedPDLType)f.SupportedPDL,
                        StorageType = (FontData.SupportedStorageType)f.SupportedStorage,
                        PersistenceType = (FontData.SupportedPersistenceType)f.SupportedPersistence
                    };

                    lstFDU.Add(objFontData);

                    // PS and PSForm share the PS count. Types that match none of these three
                    // checks are listed but not counted.
                    if (objFontData.PDLType == FontData.SupportedPDLType.PSForm
                        || objFontData.PDLType == FontData.SupportedPDLType.PS)
                    {
                        lstFDU.PSFontsCount++;
                    }

                    if (objFontData.PDLType == FontData.SupportedPDLType.PCL)
                    {
                        lstFDU.PCLFontsCount++;
                    }

                    if (objFontData.PDLType == FontData.SupportedPDLType.PCLMacro)
                    {
                        lstFDU.PCLMacroFontsCount++;
                    }

                    // Only fonts held in RAM are logged, each with its address, PDL type, name and
                    // index.
                    if (objFontData.PersistenceType == FontData.SupportedPersistenceType.INRAM)
                    {
                        String[] logParts = { pIPAddress, objFontData.PDLType.ToString(), ":Font Name: ", objFontData.FontName, " - Index: ", objFontData.Index.ToString() };
                        Logger.Log(String.Concat(logParts));
                    }
                }
            }

            // IsFontsLoaded stays false for an empty result, even when the printer answered.
            if (lstFDU.Count > 0)
            {
                // To indicate that we have fetched the font data.
                lstFDU.IsFontsLoaded = true;
            }


            return lstFDU;

        }
        #endregion"

        #region IDisposable Support
        public void Dispose()
        {
        }
        #endregion IDisposable
        
        
        #region Local Classes
        /// <summary>
        /// Static state shared by every FontUtility. Lists are keyed by the IP address string
        /// exactly as callers pass it, so the same printer written two ways gets two entries.
        /// </summary>
        public static class Cache
        {
            /// <summary>
            /// A ConcurrentDictionary, so concurrent reads, adds and removes from several threads
            /// do not corrupt the map.
            /// </summary>
            private static System.Collections.Concurrent.ConcurrentDictionary<string, FontListData> mObjFontListDictonary = new System.Collections.Concurrent.ConcurrentDictionary<string, FontListData>();

            /// <summary>
            /// To clean the font if font name is null.
            /// </summary>
            public static bool IsDirty(FontListData fontList, string ipAddr)
            {
                // An entry with a null FontName would throw here. Lists built by
                // ReaderFonts_Internal contain none, because it drops null names.
                foreach (FontData f in fontList)
                {
                    // emptry string doesn't equal Null
                    if (f.FontName.Trim().Length == 0)
                    {
                        // The first blank name drops the whole cached list, which forces a fresh
                        // read.
                        RemoveFontList(ipAddr);
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// To get the font list from cache.
            /// </summary>
            public static FontListData GetFontList(string pIPAddress)
            {

                try
                {
                    FontListData objFontListData;
                    // Returns null when the address has no entry, and also when the lookup throws.
                    bool isSuccess = mObjFontListDictonary.TryGetValue(pIPAddress, out objFontListData);

                    if (isSuccess)
                    {
                        return objFontListData;
                    }

                }
                catch (Exception ex)
                {
                    Logger.Log(ex);
                    return null;
                }

                return null;
            }

            /// <summary>
            /// To add font list in cache.
            /// </summary>
            public static bool AddFontList(string pIPAddress, FontListData pFontListData)
            {
                bool isSuccess = true;

                try
                {
                    // GetOrAdd keeps any list already stored for the address, and the result still
                    // counts as success.
                    mObjFontListDictonary.GetOrAdd(pIPAddress, pFontListData);
                }
                catch (Exception ex)
                {
                    // On failure the entry is removed, so later reads go back to the printer.
                    mObjFontListDictonary.TryRemove(pIPAddress, out pFontListData);
                    isSuccess = false;
                    Logger.Log(ex);
                }

                return isSuccess;
            }


            /// <summary>
            /// To remove the font list from cache.
            /// </summary>
            public static bool RemoveFontList(string pIPAddress)
            {
                bool isSuccess = true;
                try
                {
                    FontListData objFontListData;
                    // An address with no entry is not an error, and the result is still true.
                    mObjFontListDictonary.TryRemove(pIPAddress, out objFontListData);

                }
                catch (Exception ex)
                {
                    isSuccess = false;
                    Logger.Log(ex);
                }
                return isSuccess;
            }
        }
        #endregion

    }
}
