using System;

namespace FMU
{
    /// <summary>
    /// The conversions a TrueType font allows.
    /// </summary>
    public static class TrueTypeFontUtility
    {
        /// <summary>
        /// Same values as FontData.eTTFSupportedConversion.
        /// </summary>
        [Flags]
        public enum eSUPPORTEDFONTTYPE
        {
            eFONT_PS = 0x01,
            eFONT_PCL = 0x02
        }
    }
}
