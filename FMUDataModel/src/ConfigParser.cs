using System;
using System.IO;
using System.Text;
using System.Linq;

namespace FMUDataModel
{
    public class ConfigParser : IConfigParser
    {
        /// <summary>
        /// Defaults to an INI file in the application's base directory; FilePath can replace it.
        /// </summary>
        private string _filePath = AppDomain.CurrentDomain.BaseDirectory + @"\XPntStrPrfl.ini";
        /// <summary>
        /// Buffer size in characters for one value; the API cuts longer values to size minus 1,
        /// e.g. a 60-character value comes back as its first 49.
        /// </summary>
        private int _maxCharInLine = 50;

        /// <summary>
        /// Property wrapper for the setting and getting the maxCharInline settings
        /// </summary>
        public int MaxCharInLine
        {
            set
            {
                _maxCharInLine = value;
            }
            get
            {
                return _maxCharInLine;
            }
        }
        /// <summary>
        /// property wrapper for setting and getting the file path 
        /// </summary>
        public string FilePath
        {
            set
            {
                _filePath = value;
            }
            get
            {
                return _filePath;
            }
        }

        /// <summary>
        /// This function is used to retrieve the value for key in section, and returns the value as string else returns the defaultvalue specified by the user.
        /// </summary>
        /// <param name="header">header/section name</param>
        /// <param name="key">the key to which value has to be retrived.</param>
        /// <param name="valueDefault">default value to be returned in case of failure.</param>
        /// <returns>Returns the value of KeyName as a string else returns the supplied default value.</returns>
        public string GetValue(string header, string key, string valueDefault)
        {            
			StringBuilder stringBuilder = new StringBuilder(MaxCharInLine);

            try
            {
                //get the value from the file
                SafeNativeMethods.GetPrivateProfileString(header, key, valueDefault, stringBuilder, (UInt32)stringBuilder.Capacity, FilePath);
            }
            catch(Exception exception)
            {
                Logger.Log(exception, true, 0);
            }
            // For a missing key or file the API copies valueDefault, so the default is returned;
            // after an exception the result is empty.
            return stringBuilder.ToString();
        }

        /// <summary>
        /// This function is used to retrieve the set of values for set of keys in the specified header/section, and returns the values as array of string.
        /// </summary>
        /// <param name="header">name of the section</param>
        /// <param name="keys">set of keys name to be retrieved.</param>
        /// <param name="valueDefault">default value to be used</param>
        /// <returns>Returns array of string of values.</returns>
        public string[] GetValue(string header, ref string[] keys, string valueDefault)
        {
            //create the temporary array to hold the value
            string[] result = new string[keys.Count()];

            try
            {
                //Get the values for the keys
                for(int index = 0; index < keys.Count(); index++)
                {
                    // Each key is read on its own, so results keep the order of keys; an exception
                    // leaves the remaining entries null.
                    result[index] = GetValue(header, keys[index], valueDefault);
                }
            }
            catch(Exception exception)
            {
                Logger.Log(exception, true, 0);
            }
            return result;
        }

        /// <summary>
        ///  This function is used to get all the section headers from the file.
        /// </summary>
        /// <param name="maxSize">MAximum Buffer to used</param>
        /// <returns>return the array list of the headers.</returns>
        public string[] GetSectionHeaders(int maxSize)
        {
            string returnString = "";

            try
            {
                //throw new exception if max size is not valid
                if(0 == maxSize)
                {
                    throw new FileNotFoundException();
                }
                //find the actual size require
                int actualSize = maxSize;
                for(; ; )
                {
                    //creata a buffer
                    byte[] returnBuffer = new byte[actualSize];
                    //get the string from GetPrivateProfileString
                    int result = SafeNativeMethods.GetPrivateProfileString(0, "", "", returnBuffer, actualSize, FilePath);

                    //throw new exception if max size is not valid
                    if(0 == maxSize)
                    {
                        throw new FileNotFoundException();
                    }
                    // When the list does not fit, the API returns the buffer size minus 2, so a
                    // smaller result means the whole list was copied; otherwise the size doubles,
                    // e.g. 256, 512, 1024.
                    if(result < actualSize - 2)
                    {
                        // The list ends in two nulls and the count includes only the first, so one
                        // byte is dropped before splitting: "A\0B\0\0" gives 4, and the 3 bytes
                        // "A\0B" split into A and B. ASCII decoding turns non-ASCII bytes into
                        // '?'.
                        returnString = Encoding.ASCII.GetString(returnBuffer, 0, (result <= 0) ? result : (result - 1));
                        return returnString.Split('\0');
                    }

                    actualSize *= 2;
                }
            }
            catch(Exception e)
            {
                Logger.Log(e, true, 0);
                return returnString.Split('\0');
            }
        }

        /// <summary>
        /// This function is used to add the section to the file 
        /// </summary>
        /// <returns>Returns true if success else returns false.</returns>
        public bool WriteValue(string header, string key, string valueDefault)
        {
            bool result = true;
            try
            {
                // The API creates the file, section and key when absent; false means the write
                // failed.
                if(!SafeNativeMethods.WritePrivateProfileString(header, key, valueDefault, FilePath))
                {
                    Logger.Log("Error in updating version number in INI File", Logger.Severity.Info, true, 0);
                    result = false;
                }
            }
            catch(Exception exception)
            {
                //The try-catch suppresses the exception, so we log it instead for debugging.
                Logger.Log(exception, true, 0);
                result = false;
            }
            return result;
        }
    }
}
