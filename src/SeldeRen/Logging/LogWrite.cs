using System;
using System.IO;

namespace SeldeRen.Logging
{
    /// <summary>
    /// Writes error entries into the log file of the data folder.
    /// </summary>
    public class LogWrite
    {
        /// <summary>
        /// Name of the log file in the data folder.
        /// </summary>
        public const string LogFileName = "ErrorLog.txt";

        private readonly string _installFolder;
        private readonly string _dataFolder;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="installFolder">The folder of the add-in that writes the log.</param>
        /// <param name="dataFolder">The folder that holds the log file.</param>
        public LogWrite(string installFolder, string dataFolder)
        {
            _installFolder = installFolder;
            _dataFolder = dataFolder;
        }

        /// <summary>
        /// Appends a dated entry with <paramref name="description"/>, the message and the stack trace of <paramref name="exc"/>.
        /// </summary>
        public void ErrorLog(Exception exc, string description)
        {
            Directory.CreateDirectory(_dataFolder);
            string entry = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} ({2}){3}{4}{3}{5}{3}{3}",
                DateTime.Now, description, _installFolder, Environment.NewLine, exc.Message, exc.StackTrace);
            File.AppendAllText(Path.Combine(_dataFolder, LogFileName), entry);
        }
    }
}
