/*
 * Turns font-record enum values into the localized strings shown in the printed report's columns.
 * The two-argument overload takes the resource-type text from the converted type and falls back to
 * the original type. The other two overloads map persistence and storage values. Unlisted values
 * give an empty string, or the unknown-disk text for resource types.
 */
using FMUDataModel;
using System;

namespace FMU
{
    public static class ReportDataConverter
    {
        public static string Convert(FontData.SupportedPDLType pdlType, FontData.SupportedPDLType convertPDL)
        {
            string convertedString = "";
            // The converted type wins when it has a text of its own, so a PCL font converted to
            // PostScript prints the PostScript text. PSANDPCL and TTF share the TrueType text.
            switch (convertPDL)
            {
                case FontData.SupportedPDLType.PCL:
                    convertedString = TextResources.TextResources.IDS_PCL;
                    break;
                case FontData.SupportedPDLType.PS:
                case FontData.SupportedPDLType.PSForm:
                    convertedString = TextResources.TextResources.IDS_FMU_POSTSCRIPT;
                    break;
                case FontData.SupportedPDLType.PSANDPCL:
                case FontData.SupportedPDLType.TTF:
                    convertedString = TextResources.TextResources.IDS_TURETYPE_FONTS;
                    break;
                case FontData.SupportedPDLType.PCLMacro:
                    convertedString = TextResources.TextResources.IDS_PCL_MACRO;
                    break;
                case FontData.SupportedPDLType.EXP:
                    convertedString = TextResources.TextResources.IDS_EXPORTED;
                    break;
                // Take an original PCL with a converted type that has no case here, such as EMPTY.
                // The original is neither EMPTY nor Unknown_PDL and differs from the converted
                // type, so Convert(PCL, PCL) runs and returns the PCL text.
                default:
                    // Unknown types, and an original type that has no text of its own either, get
                    // the unknown-disk text.
                    if (pdlType == FontData.SupportedPDLType.EMPTY || pdlType == FontData.SupportedPDLType.Unknown_PDL || pdlType == convertPDL)
                    {
                        convertedString = TextResources.TextResources.IDS_FMU_UNKNOW_DISKTYPE;
                        break;
                    }
                    else
                    {
                        // Calls itself with the original type in both arguments; that call ends
                        // in a case above or in the branch before.
                        convertedString = Convert(pdlType, pdlType);
                    }
                    break;
            }

            return convertedString;
        }
        public static string Convert(FontData.SupportedPersistenceType persistence)
        {
            string convertedString = "";
            // Persistence values other than the four listed leave the persistence cell blank.
            switch (persistence)
            {
                case FontData.SupportedPersistenceType.Downloaded:
                    convertedString = TextResources.TextResources.IDS_DOWNLOADED;
                    break;
                case FontData.SupportedPersistenceType.Permanent:
                    convertedString = TextResources.TextResources.IDS_PERMANENT;
                    break;
                case FontData.SupportedPersistenceType.MarkedToRemove:
                    convertedString = TextResources.TextResources.IDS_MARKED_TO_REMOVE;
                    break;
                case FontData.SupportedPersistenceType.ReadyToSend:
                    convertedString = TextResources.TextResources.IDS_READY_TO_SEND;
                    break;
                default:
                    convertedString = "";
                    break;
            }

            return convertedString;
        }
        public static string Convert(FontData.SupportedStorageType storage)
        {
            string convertedString = "";
            // FLASH and RAM print the same text, as do VIRTUAL and ROM. Any other storage value
            // prints an empty location cell.
            switch (storage)
            {
                case FontData.SupportedStorageType.HDD:
                    convertedString = TextResources.TextResources.IDS_FMU_HDD;
                    break;
                case FontData.SupportedStorageType.FLASH:
                case FontData.SupportedStorageType.RAM:
                    convertedString = TextResources.TextResources.IDS_FMU_RAM;
                    break;
                case FontData.SupportedStorageType.VIRTUAL:
                case FontData.SupportedStorageType.ROM:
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
