/*
 * Saves one value of type T to a file in a fixed subfolder of the user's application data folder
 * and loads it back. The folder is created on construction, and the FileName setter puts it in
 * front of a bare file name. Read and Write both go through BinaryFormatter, so T and everything
 * it holds must be marked serializable. Read turns every failure into default(T). Write logs only
 * serialization errors.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace FMUDataModel
{
    public class PersistentStore<T> : IPersistentStore<T>
    {
        /// <summary>
        /// Until FileName is assigned, this relative "temp.dat" is used, so reads and writes
        /// resolve against the process's current directory.
        /// </summary>
        string _filePath = "temp.dat";
        string _appFolder = "";
        public PersistentStore()
        {
            _appFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            _appFolder = _appFolder + "\\Obrefen\\";
            if (!Directory.Exists(_appFolder))
            {
                Directory.CreateDirectory(_appFolder);
            }
        }

        public string FileName 
        {
            get
            {
                return _filePath;
            }
            set
            {
                // Expects a bare file name, because the getter returns the full path and feeding
                // that back in would put the folder in front a second time.
                _filePath = _appFolder + value;
            }
        } 

        public T Read()
        {
            T result = default(T);

            Stream openFileStream = null;
            // A missing file gives default(T), for example null for a class type, so callers must
            // handle that on first run.
            if (!File.Exists(FileName))
            {
                return result;
            }
            try
            {
                openFileStream = new FileStream(FileName, FileMode.Open);
                BinaryFormatter deserializer = new BinaryFormatter();
                // An exception here, including InvalidCastException from this cast, lands in the
                // catch block. The catch returns default(T) in every case, whether or not the
                // exception appears in the lists below.
                result = (T)deserializer.Deserialize(openFileStream);

            }
            catch (Exception ex)
            {
                if (ex is ArgumentException ||
                     ex is IOException ||
                     ex is UnauthorizedAccessException)
                {
                    return result;
                }
                if (ex is System.Security.SecurityException ||
                    ex is ArgumentNullException ||
                    ex is System.Runtime.Serialization.SerializationException)
                {
                    return result;
                }
            }
            finally
            {
                if (openFileStream != null)
                {
                    openFileStream.Close();
                }
            }
           
            return result;

        }

        public void Write(T item)
        {
            Stream saveFileStream = null;
            try
            {
                BinaryFormatter serializer = new BinaryFormatter();
                // Serialized into memory first, so a failure leaves the saved file as it was.
                MemoryStream buffer = new MemoryStream();
                serializer.Serialize(buffer, item);
                // FileMode.Create truncates any existing file before the buffered bytes are copied
                // in.
                saveFileStream = new FileStream(FileName, FileMode.Create);
                buffer.WriteTo(saveFileStream);
            }
            catch (System.Runtime.Serialization.SerializationException exception)
            {
                Logger.Log(exception, true, 0);
                return;
            }
            finally
            {
                if (saveFileStream != null)
                {
                    saveFileStream.Close();
                }
            }
        }
    }
}
