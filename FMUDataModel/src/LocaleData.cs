/*
 * Reads the current culture's paper type from Windows as a number into the caller's buffer and
 * returns the native call's result.
 */
using System;
using System.Globalization;

namespace FMUDataModel
{
	public static class LocaleData
	{
        public static int GetLocalePaperTypes(ref byte[] bResult)
        {
           
            UInt32 result = 0;
            try
            {
                result = SafeNativeMethods.GetLocaleInfoEx(CultureInfo.CurrentCulture.Name, LCTYPE.LOCALE_IPAPERTYPE | LCTYPE.LOCALE_RETURN_NUMBER, bResult, 10);
            }
            catch(Exception exception)
            {
                Logger.Log(exception, true, 0);
                // On an exception the method returns 0 and leaves 1 in the first byte.
                bResult[0] = 1;                
            }
            return (int)result;
        }
 	}
}
