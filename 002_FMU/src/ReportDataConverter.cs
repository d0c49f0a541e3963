using FMUDataModel;
using System;

namespace FMU
{
    public static class ReportDataConverter
    {
        /// <summary>
        /// The converted type takes precedence over the original one; the original is used only
        /// when the converted type has no text of its own.
        /// </summary>
        public static string Convert(FontData.SupportedPDLType pdlType, FontData.SupportedPDLType convertPDL)
        {
            string convertedString = "";
            switch (convertPDL)
            {
                case FontData.SupportedPDLType.PCL:
                    convertedString = TextResources.TextResources.IDS_PCL;
                    break;
                case FontData.SupportedPDLType.POSTSCRIPT:
                case FontData.SupportedPDLType.RES_POSTSCRIPT:
                    convertedString = TextResources.TextResources.IDS_FMU_POSTSCRIPT;
                    break;
                case FontData.SupportedPDLType.RES_TRUETYPE:
                case FontData.SupportedPDLType.TRUETYPE:
                    convertedString = TextResources.TextResources.IDS_TURETYPE_FONTS;
                    break;
                case FontData.SupportedPDLType.PCL_MACRO:
                    convertedString = TextResources.TextResources.IDS_PCL_MACRO;
                    break;
                case FontData.SupportedPDLType.EXPORTED:
                    convertedString = TextResources.TextResources.IDS_EXPORTED;
                    break;
                default:
                    // Unknown types get the unknown-disk text before any fallback is tried.
                    if (pdlType == FontData.SupportedPDLType.UNKNOW_DISK_TYPE || pdlType == FontData.SupportedPDLType.UNKNOW)
                    {
                        convertedString = TextResources.TextResources.IDS_FMU_UNKNOW_DISKTYPE;
                        break;
                    }
                    else
                    {
                        // Calls itself with the original type in both arguments. A type with no
                        // case of its own that is not UNKNOW or UNKNOW_DISK_TYPE comes back
                        // through the default branch with the same arguments, so the recursion has
                        // no base case there.
                        convertedString = Convert(pdlType, pdlType);
                    }
                    break;
            }

            return convertedString;
        }
        /// <summary>
        /// Maps a persistence state to its localized text; states with no case here give an empty
        /// cell.
        /// </summary>
        public static string Convert(FontData.SupportedPersistenceType persistence)
        {
            string convertedString = "";
            switch (persistence)
            {
                case FontData.SupportedPersistenceType.READY_FOR_DOWNLOADING:
                    convertedString = TextResources.TextResources.IDS_DOWNLOADED;
                    break;
                case FontData.SupportedPersistenceType.READY_FOR_REMOVAL:
                    convertedString = TextResources.TextResources.IDS_PERMANENT;
                    break;
                case FontData.SupportedPersistenceType.MARKED_FOR_REMOVAL:
                    convertedString = TextResources.TextResources.IDS_MARKED_TO_REMOVE;
                    break;
                case FontData.SupportedPersistenceType.DOWNLOADED:
                    convertedString = TextResources.TextResources.IDS_READY_TO_SEND;
                    break;
                default:
                    convertedString = "";
                    break;
            }

            return convertedString;
        }
        /// <summary>
        /// Several storage kinds share one text: flash is printed as RAM, and ROM as RAM disk.
        /// Types with no case here give an empty string.
        /// </summary>
        public static string Convert(FontData.SupportedStorageType storage)
        {
            string convertedString = "";
            switch (storage)
            {
                case FontData.SupportedStorageType.HARDDISK_TYPE:
                    convertedString = TextResources.TextResources.IDS_FMU_HDD;
                    break;
                case FontData.SupportedStorageType.FLASH_TYPE:
                case FontData.SupportedStorageType.RAM_TYPE:
                    convertedString = TextResources.TextResources.IDS_FMU_RAM;
                    break;
                case FontData.SupportedStorageType.RAMDISK_TYPE:
                case FontData.SupportedStorageType.ROM_TYPE:
                    convertedString = TextResources.TextResources.IDS_FMU_RAMDISK;
                    break;
                default:
                    convertedString = "";
                    break;
            }
            return convertedString;
        }
    }
}
