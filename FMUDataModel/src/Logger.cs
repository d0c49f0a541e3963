using System;
using System.IO;

namespace FMUDataModel
{
    /// <summary>
    /// Writes the application's log file. SetLogFile names the file; lines reach it only after
    /// StartLogging.
    /// </summary>
    public static class Logger
    {
        public enum Severity
        {
            Info,
            Warning,
            Error,
            Major,
            Critical
        }

        private static readonly object _lock = new object();
        private static string _logFilePath;
        private static string _timeFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static string _header;
        private static bool _createFolder;
        private static string _indent = "";
        private static bool _isLogging;

        /// <summary>
        /// Sets the log file folder + baseName + suffix + "." + extension; with appendDate the
        /// day's date follows the base name.
        /// </summary>
        public static void SetLogFile(string folder, string baseName, string suffix, string extension, string timeFormat, string header, bool createFolder, bool appendDate, bool append, string indent)
        {
            lock (_lock)
            {
                // Example: base "fmu", suffix "_ui", extension "log" and appendDate give
                // fmu_yyyyMMdd_ui.log in the folder, with the day's digits.
                string name = baseName + (appendDate ? DateTime.Now.ToString("_yyyyMMdd") : "") + suffix;
                _logFilePath = Path.Combine(folder, name + "." + extension);
                // A null format keeps the one already in use.
                _timeFormat = timeFormat ?? _timeFormat;
                _header = header;
                _createFolder = createFolder;
                // A null indent gives no indentation at any level.
                _indent = indent ?? "";
                // Without append an existing file of the same name is deleted, so the log starts
                // empty.
                if (!append && File.Exists(_logFilePath))
                {
                    File.Delete(_logFilePath);
                }
            }
        }

        public static void StartLogging()
        {
            lock (_lock)
            {
                // Each StartLogging call writes the header again, so calling it twice repeats the
                // header.
                _isLogging = true;
                if (_header != null)
                {
                    Write(_header);
                }
            }
        }

        public static void Log(Exception exception, bool timeStamp = true, int indentLevel = 0)
        {
            // exception must not be null; its ToString, with the stack trace, is logged as Error.
            Log(exception.ToString(), Severity.Error, timeStamp, indentLevel);
        }

        public static void Log(string message, Severity severity = Severity.Info, bool timeStamp = true, int indentLevel = 0)
        {
            lock (_lock)
            {
                // Lines logged before SetLogFile and StartLogging are dropped, not kept for later.
                if (!_isLogging || _logFilePath == null)
                {
                    return;
                }
                string indent = "";
                // The indent string is repeated indentLevel times; zero or a negative level gives
                // none. Example: indent "  " at level 3 gives six spaces.
                for (int level = 0; level < indentLevel; level++)
                {
                    indent += _indent;
                }
                // Example shape: time, a space, "Warning: ", the indent, then the message.
                Write((timeStamp ? DateTime.Now.ToString(_timeFormat) + " " : "") + severity + ": " + indent + message);
            }
        }

        /// <summary>
        /// Callers hold _lock; Write takes no lock of its own.
        /// </summary>
        private static void Write(string line)
        {
            try
            {
                if (_createFolder)
                {
                    // With createFolder the folder is made again on each write, so a folder
                    // removed meanwhile comes back.
                    Directory.CreateDirectory(Path.GetDirectoryName(_logFilePath));
                }
                File.AppendAllText(_logFilePath, line + Environment.NewLine);
            }
            catch (IOException)
            {
                // A log line that cannot be written is dropped; logging never stops the program.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
