/*
 * Classifies font-related files by extension and checks that a file exists and is non-empty.
 * IsPrintJobFile marks .prn files directly. For .exp files it reads the whole content to choose a
 * PostScript, PCL or generic subtype.
 */
using System.IO;
using FMUDataModel;

namespace FMUController
{
    public static class FontFile
    {
        const string EXT_FRM = ".frm";
        const string EXT_PCL = ".pcl";
        const string EXT_PRN = ".prn";
        const string EXT_EXP = ".exp";

        public static bool IsPrintJobFile(string filePath, ref FontData.SupportedPDLSubType pdlSubType)
        {
            bool isPrintFile = false;
            if (HasExtension(filePath, EXT_PRN))
            {
                isPrintFile = true;
                pdlSubType = FontData.SupportedPDLSubType.PRN_File;
            }

            // PostScript marker alone gives EXP_PS_File, @PJL alone gives EXP_PCL_File, and both
            // or neither give EXP_File. For non-print files pdlSubType is left unchanged.
            if (HasExtension(filePath, EXT_EXP))
            {
                isPrintFile = true;
                string content = File.ReadAllText(filePath);
                if (content.Contains("%!PS-Adobe") && !content.Contains("@PJL"))
                    pdlSubType = FontData.SupportedPDLSubType.EXP_PS_File;
                else if (!content.Contains("%!PS-Adobe") && content.Contains("@PJL"))
                    pdlSubType = FontData.SupportedPDLSubType.EXP_PCL_File;
                else
                    pdlSubType = FontData.SupportedPDLSubType.EXP_File;
            }

            return isPrintFile;
        }

        public static bool HasExtension(string filePath, string extension)
        {
            bool hasExtension = false;
            // This is a case-sensitive substring test on the extension, so "font.PRN" does not
            // match, while "font.prnx" (extension ".prnx") does match ".prn".
            if (Path.GetExtension(filePath).Contains(extension))
            {
                hasExtension = true;
            }
            return hasExtension;
        }

        public static bool ValidFile(string filePath)
        {
            bool isValid = false;
            FileInfo fileInfo = new FileInfo(filePath);
            // A missing file or a zero-byte file both give false.
            if (fileInfo.Exists && fileInfo.Length > 0)
            {
                isValid = true;
            }
            return isValid;
        }
    }
}
