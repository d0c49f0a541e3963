using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace FMUDataModel
{
    /// <summary>
    /// This class defines the class for font file for user interactive methods
    /// </summary>
    public class FontFilesData
    {
        /// <summary>
        /// This enum is defines the diffrent types of file path querying.
        /// </summary>
        public enum eFileType
        {
            /// <summary>
            /// FONT starts at 1, so FOLDER is 2 and OTHER is 3; a default eFileType is 0, which
            /// matches no member.
            /// </summary>
            FONT = 1,
            FOLDER,
            OTHER
        }

        /// <summary>
        /// File name without the full path of the file
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// File full path of the just like the conventional C:\Temp
        /// </summary>
        public string FileFullPath { get; set; }
        /// <summary>
        /// Variable to monitor the existance of the file load form the disk
        /// </summary>
        public bool IsExist { get; set; }
        /// <summary>
        /// Variable to define the type of file being loaded.
        /// </summary>
        public eFileType Type { get; set; }
        /// <summary>
        /// font type of the file, which is loaded from the system.
        /// </summary>
        public FontData.SupportedPDLType FontType { get; set; }
        /// <summary>
        /// This variable is used to define the supported true type font convertion supports.
        /// </summary>
        public FontData.eTTFSupportedConversion TTFSupportedConversion { get; set; }
        /// <summary>
        /// This varibale is used to define the supported format is PCL 5 or PCL 10/20
        /// </summary>
        public bool IsPCLSupported { get; set; }
        /// <summary>
        /// This variable is used to define the supported format is PS Type(Normal or Type42)
        /// </summary>
        public bool IsPSSupported { get; set; }
        /// <summary>
        /// Whether the font's options can be edited; low-end devices take fonts as they are.
        /// </summary>
        public bool EditFontButton { get; set; } = true;
        /// <summary>
        /// This utility property wrapper is used to find the file isDuplicate
        /// </summary>
        public bool IsNotDuplicateFont
        {
            get
            {
                // Simply the inverse of IsExist: a file that already exists counts as a duplicate.
                return !IsExist;
            }
        }
    }

    /// <summary>
    /// This class defines the list(or collection) of FontFilesPath class
    /// </summary>
    public class FontFilesList : System.Collections.Generic.List<FontFilesData>
    {

    }
}
