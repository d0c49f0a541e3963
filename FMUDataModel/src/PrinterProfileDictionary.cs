/*
 * Holds a fixed, in-memory table that maps dotted object-identifier strings, in the form a device
 * reports for its system object ID, to PrinterProfileData records, and answers lookups on it. The
 * constructor fills the table through the inherited Dictionary.Add, so every instance starts with
 * the same rows, and construction fails with ArgumentException if a key is added twice. GetData is
 * the read path: a hit returns the stored record, while a miss or a null key returns null, so
 * callers test only for null. Because the type is itself a Dictionary, callers can also add,
 * replace or remove rows after construction, and GetData sees those changes.
 */
using System;
using System.Collections.Generic;

namespace FMUDataModel
{
    /// <summary>
    /// Inheriting from Dictionary exposes the whole dictionary API on this type. Lookups use the
    /// default string equality, which is ordinal and case-sensitive, so a key matches only when it
    /// is identical character for character. There is no prefix or trailing-component matching.
    /// </summary>
    public class PrinterProfileDictionary : Dictionary<String, PrinterProfileData>, IPrinterProfileInfo
    {
        /// <summary>
        /// Returns the profile stored under sysObjId, or null when there is none. For example,
        /// "1.3.6.1.4.1.253.8.62.1.34.4.1.1.1" returns the record added for that key below. The
        /// same string with its last ".1" dropped returns null, because only whole keys match. The
        /// result is the object held in the table, not a copy, so changes a caller makes to it are
        /// seen by later lookups.
        /// </summary>
        public PrinterProfileData GetData(String sysObjId)
        {
            PrinterProfileData Data = new PrinterProfileData();

            // The try block matters only for a null key. TryGetValue throws ArgumentNullException
            // for null, and the catch below turns that into a null result instead of letting it
            // reach the caller.
            try
            {
                // TryGetValue always assigns its out argument. On a miss, Data becomes null; on a
                // hit, it becomes the stored record. The bool it returns is not needed, because
                // null already signals the miss.
                TryGetValue(sysObjId, out Data);  // All printer and mfp type devices reporting these SysObjecIds are assumed Obrefen devices
            } catch(Exception)
            {
                // An exception from the lookup, which for this dictionary comes from a null key,
                // is mapped to the same null result as an unknown key. Callers therefore cannot
                // tell the two apart.
                Data = null;
            }
            // Callers must check for null before using the result, because nothing here
            // substitutes a default profile.
            return Data; 
        }
        /// <summary>
        /// Populates the table with one Add call per supported identifier. Row order does not
        /// affect lookups, but a key may appear only once: a repeated key makes Add throw
        /// ArgumentException and the constructor fails. The rows pass their key again as the first
        /// PrinterProfileData argument. Keep the two strings identical when adding a row, or the
        /// record will describe a different identifier from the one it is filed under. The other
        /// arguments are positional, and the notes below count positions with the key argument as
        /// the first.
        /// </summary>
        public PrinterProfileDictionary()
        {
            // Add Individual Device Types
            Add("1.3.6.1.4.1.253.8.62.1.24.2.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.2.3.1.1", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "0", 0, "Obrefen ColorQube 8580N", 0));

            // Same argument values as the row above apart from the key and the name string. Many
            // neighbouring rows repeat a whole argument list this way, so a change to one family's
            // values usually has to be made on every row of that family.
            Add("1.3.6.1.4.1.253.8.62.1.24.2.3.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.2.3.2.1", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "0", 0, "Obrefen ColorQube 8580DN", 0));

            Add("1.3.6.1.4.1.253.8.62.1.24.2.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.2.4.1.1", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "0", 0, "Obrefen ColorQube 8880DN", 0));

            // Unlike the rows above it, this one passes 1 as the eighth argument while keeping the
            // "2,101" and 10 combination.
            Add("1.3.6.1.4.1.253.8.62.1.20.7.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.4.1.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "0", 0, "Obrefen WorkCentre 6655", 0));

            // Here the second argument becomes "-1,0", the fourth 0, the twelfth an image file
            // name instead of "0", and the thirteenth 1. This row and the next differ only in
            // their key, so two identifiers resolve to equal but separate records.
            Add("1.3.6.1.4.1.253.8.62.1.34.4.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.4.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NBOM_Prn_48x48.png", 1, "Obrefen VersaLink C400", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.4.1.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.4.1.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NBOM_Prn_48x48.png", 1, "Obrefen VersaLink C400", 0));  

            Add("1.3.6.1.4.1.253.8.62.1.34.4.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.4.2.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NBOM_Mfp_48x48.png", 1, "Obrefen VersaLink C405", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.4.2.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.4.2.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NBOM_Mfp_48x48.png", 1, "Obrefen VersaLink C405", 0));

            // These four rows pass "-2,-2" as the second argument and 1 as both the fifth and the
            // eleventh. The last two of the four also set the eighth to 1.
            Add("1.3.6.1.4.1.253.8.62.1.19.4.37.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.37.1.1", "-2,-2", 4, 0, 1, 1, 1, 0, 0, 0, 1, "Mimic_GR_GBRI_MFP_48x48.png", 0, "Obrefen Phaser 6600N", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.4.37.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.37.2.1", "-2,-2", 4, 0, 1, 1, 1, 0, 0, 0, 1, "Mimic_GR_GBRI_MFP_48x48.png", 0, "Obrefen Phaser 6600DN", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.34.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.34.1.1", "-2,-2", 4, 0, 1, 1, 1, 1, 0, 0, 1, "Mimic_GR_GBRI_MFP_48x48.png", 0, "Obrefen WorkCentre 6605N", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.34.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.34.2.1", "-2,-2", 4, 0, 1, 1, 1, 1, 0, 0, 1, "Mimic_GR_GBRI_MFP_48x48.png", 0, "Obrefen WorkCentre 6605DN", 0));

            // This pair passes 1 as the ninth argument, which the rows above leave at 0.
            Add("1.3.6.1.4.1.253.8.62.1.20.6.41.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.41.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DBRI_48x48.png", 0, "Obrefen WorkCentre 5945", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.42.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.42.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DBRI_48x48.png", 0, "Obrefen WorkCentre 5955", 0));

            // This pair returns to the "2,101" and 10 combination of the first rows, but with an
            // image name in the twelfth position.
            Add("1.3.6.1.4.1.253.8.62.1.20.7.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.2.1.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DBUR_48x48.png", 0, "Obrefen WorkCentre 3655S", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.2.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.2.2.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DBUR_48x48.png", 0, "Obrefen WorkCentre 3655X", 0));
            
            // The fourth argument is 0 and the fifth is 1 here, while the second stays "2,101".
            Add("1.3.6.1.4.1.253.8.62.1.19.5.7.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.7.1.1", "2,101", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GCAV_48x48.png", 0, "Obrefen Phaser 7100N", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.5.7.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.7.2.1", "2,101", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GCAV_48x48.png", 0, "Obrefen Phaser 7100DN", 0));

            // A single "-1,0" row with 0 in the fifth and ninth positions; the keys on either side
            // belong to other groups.
            Add("1.3.6.1.4.1.253.8.62.1.20.7.6.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.6.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_SCIT_48x48.png", 0, "Obrefen WorkCentre 4265", 0));

            // This row and the next pass the string "0" both as the image argument and as the
            // display-name argument, and "2,0" as the second. A caller that shows the name gets
            // the literal "0" for these identifiers.
            Add("1.3.6.1.4.1.253.8.62.1.20.7.22.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.22.1.1", "2,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "0", 0, "0", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.23.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.23.1.1", "2,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "0", 0, "0", 0));

            // The "-1,0" second argument is combined here with 10 as the fourth, unlike the "-1,0"
            // rows above, which pass 0.
            Add("1.3.6.1.4.1.253.8.62.1.19.2.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.2.4.1.1", "-1,0", 4, 10, 0, 1, 1, 0, 0, 0, 0, "0", 0, "Obrefen Phaser 4622", 0));

            // Four identifiers that differ only in their second-to-last component share one
            // argument list apart from the name string.
            Add("1.3.6.1.4.1.253.8.62.1.19.4.30.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.30.1.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DHAY_48x48.png", 0, "Obrefen Phaser 6700N", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.4.30.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.30.2.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DHAY_48x48.png", 0, "Obrefen Phaser 6700DN", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.4.30.3.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.30.3.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DHAY_48x48.png", 0, "Obrefen Phaser 6700DT", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.4.30.4.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.30.4.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DHAY_48x48.png", 0, "Obrefen Phaser 6700DX", 0)); 

            Add("1.3.6.1.4.1.253.8.62.1.20.7.24.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.24.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GITH_48x48.png", 0, "Obrefen Color C60", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.25.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.25.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GITH_48x48.png", 0, "Obrefen Color C70", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.30.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.30.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DJAV_48x48.png", 0, "Obrefen WorkCentre 7220", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.31.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.31.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DJAV_48x48.png", 0, "Obrefen WorkCentre 7225", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.1.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.1.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NKAI_Prn_48x48.png", 1, "Obrefen VersaLink B400", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.1.1.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.1.1.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NKAI_Prn_48x48.png", 1, "Obrefen VersaLink B400", 0));


            // Blank lines between calls have no effect. The rows are independent statements and
            // can be regrouped or reordered freely as long as no key repeats.
            Add("1.3.6.1.4.1.253.8.62.1.34.1.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.1.2.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NKAI_Mfp_48x48.png", 1, "Obrefen VersaLink B405", 0));


            Add("1.3.6.1.4.1.253.8.62.1.34.1.2.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.1.2.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NKAI_Mfp_48x48.png", 1, "Obrefen VersaLink B405", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.19.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.19.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DLUM_48x48.png", 0, "Obrefen WorkCentre 5845", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.20.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.20.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DLUM_48x48.png", 0, "Obrefen WorkCentre 5855", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.21.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.21.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DLUM_48x48.png", 0, "Obrefen WorkCentre 5865", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.22.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.22.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DLUM_48x48.png", 0, "Obrefen WorkCentre 5875", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.23.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.23.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DLUM_48x48.png", 0, "Obrefen WorkCentre 5890", 0));
 
            // Each pair of keys in this group differs only in its final component, .1 against .2.
            // Both rows are needed, because the comparison is exact.
            Add("1.3.6.1.4.1.253.8.62.1.30.2.7.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.30.2.7.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GMAH_48x48.png", 0, "Obrefen D95 Copier-Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.30.2.7.1.2", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.30.2.7.1.2", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GMAH_48x48.png", 0, "Obrefen D95 Copier-Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.30.2.8.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.30.2.8.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GMAH_48x48.png", 0, "Obrefen D110 Copier-Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.30.2.8.1.2", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.30.2.8.1.2", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GMAH_48x48.png", 0, "Obrefen D110 Copier-Printer", 0));


            Add("1.3.6.1.4.1.253.8.62.1.30.2.9.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.30.2.9.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GMAH_48x48.png", 0, "Obrefen D125 Copier-Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.30.2.9.1.2", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.30.2.9.1.2", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GMAH_48x48.png", 0, "Obrefen D125 Copier-Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.24.3.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.3.1.1.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DMAM_48x48.png", 0, "Obrefen ColorQube 8700S", 0));

            Add("1.3.6.1.4.1.253.8.62.1.24.3.1.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.3.1.2.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DMAM_48x48.png", 0, "Obrefen ColorQube 8700X", 0));

            Add("1.3.6.1.4.1.253.8.62.1.24.3.1.3.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.3.1.3.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DMAM_48x48.png", 0, "Obrefen ColorQube 8700XF", 0));

            // The .3 entry comes before .2 in this group, which is harmless because lookups do not
            // depend on insertion order.
            Add("1.3.6.1.4.1.253.8.62.1.24.3.2.3.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.3.2.3.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DMAM_48x48.png", 0, "Obrefen ColorQube 8900S", 0));

            Add("1.3.6.1.4.1.253.8.62.1.24.3.2.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.24.3.2.2.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DMAM_48x48.png", 0, "Obrefen ColorQube 8900X", 0));

            // The .34.2 keys vary only in their fourth-to-last component, .1 to .4, and each ends
            // in .1.1.
            Add("1.3.6.1.4.1.253.8.62.1.34.2.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.2.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NMAR_Prn_48x48.png", 1, "Obrefen VersaLink C7000", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.2.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.2.2.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NMAR_Mfp_48x48.png", 1, "Obrefen VersaLink C7020", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.2.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.2.3.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NMAR_Mfp_48x48.png", 1, "Obrefen VersaLink C7025", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.2.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.2.4.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NMAR_Mfp_48x48.png", 1, "Obrefen VersaLink C7030", 0));

            // This block passes 2 in the ninth position, rather than the 0 or 1 seen in the rows
            // above.
            Add("1.3.6.1.4.1.253.8.62.1.20.5.37.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.5.37.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 2, 0, 0, "Mimic_DS_DNOR_48x48.png", 0, "Obrefen WorkCentre 7525", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.5.38.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.5.38.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 2, 0, 0, "Mimic_DS_DNOR_48x48.png", 0, "Obrefen WorkCentre 7530", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.5.39.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.5.39.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 2, 0, 0, "Mimic_DS_DNOR_48x48.png", 0, "Obrefen WorkCentre 7535", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.5.40.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.5.40.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 2, 0, 0, "Mimic_DS_DNOR_48x48.png", 0, "Obrefen WorkCentre 7545", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.5.41.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.5.41.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 2, 0, 0, "Mimic_DS_DNOR_48x48.png", 0, "Obrefen WorkCentre 7556", 0));

            // These three rows pass 1 as the fifteenth and last argument, which the earlier rows
            // leave at 0.
            Add("1.3.6.1.4.1.253.8.62.1.19.1.30.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.1.30.1.1", "-2,-2", 4, 0, 1, 1, 1, 1, 0, 0, 1, "Mimic_GR_GPRO_MFP_48x48.png", 0, "Obrefen Phaser 3610", 1));

            Add("1.3.6.1.4.1.253.8.62.1.19.1.30.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.1.30.2.1", "-2,-2", 4, 0, 1, 1, 1, 1, 0, 0, 1, "Mimic_GR_GPRO_MFP_48x48.png", 0, "Obrefen Phaser 3610", 1));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.35.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.35.1.1", "-2,-2", 4, 0, 1, 1, 1, 1, 0, 0, 1, "Mimic_GR_GPRO_MFP_48x48.png", 0, "Obrefen WorkCentre 3615", 1));

            // Back to "2,101" with 10 in the fourth position and "0" as the image argument, like
            // the first rows of the table.
            Add("1.3.6.1.4.1.253.8.62.1.19.6.29.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.6.29.1.1", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "0", 0, "Obrefen Phaser 3320", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.32.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.32.1.1", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "0", 0, "Obrefen WorkCentre 3315", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.33.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.33.1.1", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "0", 0, "Obrefen WorkCentre 3325", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.5.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.5.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Prn_48x48.png", 1, "Obrefen VersaLink C500", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.5.1.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.5.1.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Prn_48x48.png", 1, "Obrefen VersaLink C500", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.5.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.5.2.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink C505", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.5.2.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.5.2.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink C505", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.6.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.6.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Prn_48x48.png", 1, "Obrefen VersaLink C600", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.6.1.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.6.1.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Prn_48x48.png", 1, "Obrefen VersaLink C600", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.6.2.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.6.2.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink C605", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.6.2.4.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.6.2.4.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink C605", 0));

            // These three rows use the same values as the .30.2 rows further up, "-1,0" with 1 in
            // the fifth position, but a different image argument.
            Add("1.3.6.1.4.1.253.8.62.1.20.6.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.3.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GCHA_48x48.png", 0, "Obrefen WorkCentre 5325", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.4.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GCHA_48x48.png", 0, "Obrefen WorkCentre 5330", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.5.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.5.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GCHA_48x48.png", 0, "Obrefen WorkCentre 5335", 0));

            // From here some rows pass a three-part second argument, "-1,0,4", instead of a pair.
            // The string is handed over as written, so the table holds second arguments of both
            // lengths.
            Add("1.3.6.1.4.1.253.8.62.1.35.2.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.1.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASKY_48x48.png", 0, "Obrefen AltaLink C8030", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.2.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASKY_48x48.png", 0, "Obrefen AltaLink C8035", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.3.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASKY_48x48.png", 0, "Obrefen AltaLink C8045", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.4.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASKY_48x48.png", 0, "Obrefen AltaLink C8055", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.5.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.5.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASKY_48x48.png", 0, "Obrefen AltaLink C8070", 0));

            // These four keys have one fewer dotted component than most keys in the table. Since
            // matching is exact, an identifier reported with an extra trailing .1 would not find
            // them, and these keys would not match the longer form either.
            Add("1.3.6.1.4.1.253.8.62.1.19.5.5.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.5.1", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "Mimic_MC_MSKY_48x48.png", 0, "Obrefen Phaser 7500N", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.5.5.2", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.5.2", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "Mimic_MC_MSKY_48x48.png", 0, "Obrefen Phaser 7500DN", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.5.5.3", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.5.3", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "Mimic_MC_MSKY_48x48.png", 0, "Obrefen Phaser 7500DT", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.5.5.4", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.5.4", "2,101", 4, 10, 0, 1, 1, 0, 0, 0, 0, "Mimic_MC_MSKY_48x48.png", 0, "Obrefen Phaser 7500DX", 0));

            // This family passes "-1,0" and 0 in the fifth position. The later rows under the same
            // .35.1 prefix, from .35.1.6 to .35.1.8, pass "-1,0,4" and 1 there instead, so values
            // follow the row, not the key prefix.
            Add("1.3.6.1.4.1.253.8.62.1.35.1.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASNO_48x48.png", 0, "Obrefen AltaLink B8045", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.1.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.2.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASNO_48x48.png", 0, "Obrefen AltaLink B8055", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.1.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.3.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASNO_48x48.png", 0, "Obrefen AltaLink B8065", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.1.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.4.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASNO_48x48.png", 0, "Obrefen AltaLink B8075", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.1.5.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.5.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_AT_ASNO_48x48.png", 0, "Obrefen AltaLink B8090", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.24.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.24.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DSPY_48x48.png", 0, "Obrefen WorkCentre 7830", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.25.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.25.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DSPY_48x48.png", 0, "Obrefen WorkCentre 7835", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.26.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.26.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DSPY_48x48.png", 0, "Obrefen WorkCentre 7845", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.6.27.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.6.27.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DSPY_48x48.png", 0, "Obrefen WorkCentre 7855", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.5.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.5.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 1, 0, 0, "Mimic_DS_DSPY_48x48.png", 0, "Obrefen WorkCentre 7970", 0));

            // These rows reuse the image argument of the earlier .34.5 and .34.6 rows. Image names
            // are shared freely between keys in different sub-trees.
            Add("1.3.6.1.4.1.253.8.62.1.34.7.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B600", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.7.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.2.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B605", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.7.2.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.2.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B605", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.7.2.3.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.2.3.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B605", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.7.2.4.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.2.4.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B605", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.7.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.3.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B610", 0));

            // This prefix has rows for .34.7.4.2 to .34.7.4.4 only, so an identifier ending
            // .34.7.4.1.1 gets null from GetData.
            Add("1.3.6.1.4.1.253.8.62.1.34.7.4.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.4.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B615", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.7.4.3.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.4.3.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B615", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.7.4.4.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.7.4.4.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NSAM_Mfp_48x48.png", 1, "Obrefen VersaLink B615", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.4.40.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.40.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_SURG_Prn_48x48.png", 1, "Obrefen Phaser 6510", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.4.40.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.4.40.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_SURG_Prn_48x48.png", 1, "Obrefen Phaser 6510", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.28.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.28.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_SURG_Mfp_48x48.png", 1, "Obrefen WorkCentre 6515", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.28.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.28.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_SURG_Mfp_48x48.png", 1, "Obrefen WorkCentre 6515", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.5.6.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.6.2.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DTIM_48x48.png", 0, "Obrefen Phaser 7800DN", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.5.6.3.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.6.3.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DTIM_48x48.png", 0, "Obrefen Phaser 7800GX", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.5.6.4.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.5.6.4.1", "2,101", 4, 10, 0, 1, 1, 1, 0, 0, 0, "Mimic_DS_DTIM_48x48.png", 0, "Obrefen Phaser 7800DX", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.3.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.3.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NTOM_48x48.png", 1, "Obrefen VersaLink B7025", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.3.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.3.2.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NTOM_48x48.png", 1, "Obrefen VersaLink B7030", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.3.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.3.3.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NTOM_48x48.png", 1, "Obrefen VersaLink B7035", 0));

            // This group passes 0 in the thirteenth position, although most rows above with _Prn
            // or _Mfp image names pass 1.
            Add("1.3.6.1.4.1.253.8.62.1.19.7.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.7.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_TUSC_Prn_48x48.png", 0, "Obrefen Phaser 3330", 0));

            Add("1.3.6.1.4.1.253.8.62.1.19.7.1.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.19.7.1.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_TUSC_Prn_48x48.png", 0, "Obrefen Phaser 3330", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.29.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.29.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_TUSC_Mfp_48x48.png", 0, "Obrefen WorkCentre 3335", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.29.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.29.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_TUSC_Mfp_48x48.png", 0, "Obrefen WorkCentre 3335", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.30.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.30.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_TUSC_Mfp_48x48.png", 0, "Obrefen WorkCentre 3345", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.30.2.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.30.2.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_AQ_TUSC_Mfp_48x48.png", 0, "Obrefen WorkCentre 3345", 0));

            // This key lies under .32.1 but repeats the image argument and every other value of
            // the .30.2 rows above.
            Add("1.3.6.1.4.1.253.8.62.1.32.1.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.32.1.2.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 0, 0, 0, "Mimic_GR_GMAH_48x48.png", 0, "Obrefen D136 Copier-Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.8.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.8.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NWIN_48x48.png", 1, "Obrefen VersaLink C8000", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.9.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.9.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NWIN_48x48.png", 1, "Obrefen VersaLink C9000", 0));

            // These two rows use the three-part second argument, while sharing their image
            // argument with the "-1,0" rows under .20.6.24 to .20.7.5.
            Add("1.3.6.1.4.1.253.8.62.1.20.7.31.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.31.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_DS_DSPY_48x48.png", 0, "Obrefen WorkCentre EC7836", 0));

            Add("1.3.6.1.4.1.253.8.62.1.20.7.32.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.32.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_DS_DSPY_48x48.png", 0, "Obrefen WorkCentre EC7856", 0));

            // The argument values here match the five .37 rows further down, apart from the image
            // and name strings.
            Add("1.3.6.1.4.1.253.8.62.1.20.7.34.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.20.7.34.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AQ_SRAM_HIGH_48x48.png", 0, "Obrefen B1025 Multifunction Printer", 0));
                
            // These six rows combine the three-part second argument with 1 in the thirteenth
            // position, unlike the earlier "-1,0,4" rows, which pass 0 there.
            Add("1.3.6.1.4.1.253.8.62.1.31.3.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.31.3.1.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_FX_GWAR_48x48.png", 1, "Obrefen PrimeLink C9065", 0));

            Add("1.3.6.1.4.1.253.8.62.1.31.3.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.31.3.2.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_FX_GWAR_48x48.png", 1, "Obrefen PrimeLink C9070", 0));

            Add("1.3.6.1.4.1.253.8.62.1.32.2.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.32.2.1.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_FX_GPON_48x48.png", 1, "Obrefen PrimeLink B9100", 0));

            Add("1.3.6.1.4.1.253.8.62.1.32.2.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.32.2.2.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_FX_GPON_48x48.png", 1, "Obrefen PrimeLink B9110", 0));

            Add("1.3.6.1.4.1.253.8.62.1.32.2.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.32.2.3.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_FX_GPON_48x48.png", 1, "Obrefen PrimeLink B9125", 0));

            Add("1.3.6.1.4.1.253.8.62.1.32.2.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.32.2.4.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_FX_GPON_48x48.png", 1, "Obrefen PrimeLink B9136", 0));

            // The .35.2 keys jump from .9 to .17, then .18 and .19 further down. Only the listed
            // components resolve.
            Add("1.3.6.1.4.1.253.8.62.1.35.2.6.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.6.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ACOR_48x48.png", 0, "Obrefen AltaLink C8130", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.7.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.7.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ACOR_48x48.png", 0, "Obrefen AltaLink C8135", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.8.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.8.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ACOR_48x48.png", 0, "Obrefen AltaLink C8145", 0));            

            Add("1.3.6.1.4.1.253.8.62.1.35.2.9.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.9.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ACOR_48x48.png", 0, "Obrefen AltaLink C8155", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.17.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.17.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_ACOR_48x48.png", 0, "Obrefen AltaLink C8170", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.1.6.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.6.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_AKIS_48x48.png", 0, "Obrefen AltaLink B8145", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.1.7.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.7.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_AKIS_48x48.png", 0, "Obrefen AltaLink B8155", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.1.8.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.1.8.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_AKIS_48x48.png", 0, "Obrefen AltaLink B8170", 0));

            // This key sits under .34.17, apart from the .34.8 row that shares its image argument.
            // Image and other values are chosen per row, not derived from the key.
            Add("1.3.6.1.4.1.253.8.62.1.34.17.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.17.1.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NWIN_48x48.png", 1, "Obrefen VersaLink C8000W", 0));

            // These five rows repeat the values of the single .20.7.34 row above: two-part second
            // argument, with 1 in the fifth and ninth positions. Only the image and name strings
            // differ.
            Add("1.3.6.1.4.1.253.8.62.1.37.1.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.37.1.1.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AQ_HMAN_Mfp_48x48.png", 0, "Obrefen C310 Color Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.37.1.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.37.1.2.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AQ_HMAN_Mfp_48x48.png", 0, "Obrefen C315 Color Multifunction Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.37.2.1.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.37.2.1.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AQ_HKAT_Mfp_48x48.png", 0, "Obrefen B305 Multifunction Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.37.2.2.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.37.2.2.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AQ_HKAT_Prn_48x48.png", 0, "Obrefen B310 Printer", 0));

            Add("1.3.6.1.4.1.253.8.62.1.37.2.3.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.37.2.3.1.1", "-1,0", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AQ_HKAT_Mfp_48x48.png", 0, "Obrefen B315 Multifunction Printer", 0));
            
            // Two more .35.2 keys after the .17 row; like the other .35.2 rows, they use the
            // three-part second argument.
            Add("1.3.6.1.4.1.253.8.62.1.35.2.18.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.18.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_DPIS_48x48.png", 0, "Obrefen EC8036", 0));

            Add("1.3.6.1.4.1.253.8.62.1.35.2.19.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.35.2.19.1.1", "-1,0,4", 4, 0, 1, 1, 1, 1, 1, 0, 0, "Mimic_AT_DPIS_48x48.png", 0, "Obrefen EC8056", 0));

            // These keys continue the .34.2 sub-tree from .5 onward, after .1 to .4 further up.
            // Their argument values match those rows apart from the image and name.
            Add("1.3.6.1.4.1.253.8.62.1.34.2.5.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.2.5.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NMAN_Mfp_48x48.png", 1, "Obrefen VersaLink C7120 Color MFP", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.2.6.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.2.6.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NMAN_Mfp_48x48.png", 1, "Obrefen VersaLink C7125 Color MFP", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.2.7.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.2.7.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NMAN_Mfp_48x48.png", 1, "Obrefen VersaLink C7130 Color MFP", 0));

            // These continue .34.3 after the .1 to .3 rows further up. Likewise, they differ from
            // them only in the image and name strings.
            Add("1.3.6.1.4.1.253.8.62.1.34.3.4.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.3.4.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NTOF_48x48.png", 1, "Obrefen VersaLink B7125 MFP", 0));

            Add("1.3.6.1.4.1.253.8.62.1.34.3.5.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.3.5.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NTOF_48x48.png", 1, "Obrefen VersaLink B7130 MFP", 0));            

            // Last row. To support a new identifier, add another Add call with a key not already
            // used; GetData then returns its record with no other change in this class.
            Add("1.3.6.1.4.1.253.8.62.1.34.3.6.1.1", new PrinterProfileData("1.3.6.1.4.1.253.8.62.1.34.3.6.1.1", "-1,0", 4, 0, 0, 1, 1, 1, 0, 0, 0, "Mimic_NX_NTOF_48x48.png", 1, "Obrefen VersaLink B7135 MFP", 0));

        }
    }
}
