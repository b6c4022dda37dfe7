/*
 * Writes one exception to the error log through Logger and reads the log file back from the
 * roaming application data folder.
 */
using System;
using System.IO;
using SeldeRen.Logging;
using Xunit;

namespace SeldeRen.DragDrop.EMailHelper.Tests
{
    /// <summary>
    /// The error log in the application data folder.
    /// </summary>
    public class LoggerTests
    {
        [Fact]
        public void ErrorLogGetsDescriptionAndMessage()
        {
            // The GUID makes the description unique, so the search below finds this run's entry
            // among earlier ones.
            string description = "Testbeschreibung " + Guid.NewGuid();

            Logger.WriteErrorLog(new InvalidOperationException("Der Testfehler"), description);

            string logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Example Vendor", "Drag And Drop Utility", LogWrite.LogFileName);
            string log = File.ReadAllText(logFile);
            // The description is followed by a space and an opening parenthesis, and the exception
            // message appears somewhere after it.
            Assert.Contains(description + " (", log);
            Assert.Contains("Der Testfehler", log.Substring(log.IndexOf(description)));
        }
    }
}
