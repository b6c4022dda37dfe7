using System;
using System.Windows;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using SeldeRen.Logging;

namespace SeldeRen.DragDrop.EMailHelper
{
    public class Logger
    {
        private static LogWrite _log;

        private static LogWrite Log
        {
            get
            {
                return GetLog();
            }
        }

        private static LogWrite GetLog()
        {
            try
            {
                if (_log == null)
                {
                    // log writer gets the install folder of the add-in and the application data folder
                    string installFolder = System.IO.Path.GetDirectoryName(
                        System.Reflection.Assembly.GetExecutingAssembly().Location);
                    string dataFolder = GetAppDataFolder();

                    _log = new LogWrite(installFolder, dataFolder);
                }
            }
            catch (Exception) { } // nothing to do, logging is optional

            return _log;
        }

        public static void WriteErrorLog(Exception exc, String description)
        {
            if (Log != null)
            {
                Log.ErrorLog(exc, description);
            }
        }

        private static string GetAppDataFolder()
        {
            // Return Path as AppData\Roaming\Example Vendor\Drag And Drop Utility
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Example Vendor", "Drag And Drop Utility");
        }
    }
}
