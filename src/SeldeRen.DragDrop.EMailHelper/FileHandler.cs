using System;
using System.IO;
using orgAnice.Interop.DbServer;

namespace SeldeRen.DragDrop.EMailHelper
{
    /// <summary>
    /// Copies files into the active table's linked-document folder, with folder and name taken from
    /// table properties relative to the database file.
    /// </summary>
    public class FileHandler
    {
        private const string DefaultDocumentPathPrqPropertyName = "OrgDataLinkedDocDefaultPathPrq";
        private const string DefaultDocumentPathPropertyName = "OrgDataLinkedDocDefaultPath";
        private const string DefaultDocumentNamePrqPropertyName = "OrgDataLinkedDocDefaultFilePrq";
        /// <summary>
        /// Copy physically <paramref name="fileName"/> to document file folder
        /// </summary>
        /// <param name="fileName">The file which shall be copied</param>
        /// <returns>The new file name or an empty string if copying fails.</returns>
        public static string CopyToLinkDocFolder(string fileName, out Exception exception)
        {
            // An empty result means either a missing source or a failure; only a failure sets
            // exception, so callers tell the two apart by testing it for null.
            exception = null;
            try
            {
                if (File.Exists(fileName))
                {
                                                            
                    FileInfo fi = new FileInfo(fileName);
                    string folder = GetDefaultFolderName();

                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    string newFileName = Path.Combine(folder, GetDefaultFileName(fi));
                    newFileName = CheckFileName(newFileName);
                    // With overwrite false, a file created at this path after the name check makes
                    // Copy throw; the catch then returns an empty string instead of replacing that
                    // file.
                    File.Copy(fileName, newFileName, false);

                    return newFileName;
                }
                else
                {
                    return String.Empty;
                }
            }
            catch (System.Exception e)
            {
                Logger.WriteErrorLog(e, "CopyToLinkDocFolder procedure");
                exception = e;
                return String.Empty;
            }
        }

        private static string GetDefaultFolderName()
        {
            string folderName = "";
            try
            {
                // Get active database folder

                FileInfo dbFile = new FileInfo(Server.ODB.FileName);

                // Read properties OrgDataLinkedDocDefaultPathPrq and OrgDataLinkedDocDefaultPath of the data table
                if (Server.OrgApplication.ActiveTable.Properties.IsItem(DefaultDocumentPathPrqPropertyName))
                {
                    string sFolderName = Server.OrgApplication.ActiveTable.Properties[DefaultDocumentPathPrqPropertyName].Value;
                    int iError;

                    // Is it an expression ?
                    if (Server.ODB.Parser.CheckExpression(sFolderName, out iError) == -1)
                    {
                        // Only a value the parser accepts as an expression is used here; otherwise
                        // the plain path property below decides the folder.
                        sFolderName = Server.ODB.Parser.CreateRequest(sFolderName, OrgDbCreateRequestEnum.ORGDB_CREATEREQUEST_NORMAL).Evaluate(OrgDbFieldEvalModesEnum.ORGDB_FIELDEVALMODE_READ);
                        // Every ".\" in the value is stripped, not just a leading one, so the rest
                        // resolves against the database folder.
                        sFolderName = sFolderName.Replace(@".\", "");
                        // If the evaluated path is rooted, Path.Combine returns it unchanged and
                        // the database folder is dropped.
                        return Path.Combine(dbFile.DirectoryName, sFolderName);
                    }
                }
                // Without this property, or with an empty value, the target is the database file's
                // own folder.
                if (Server.OrgApplication.ActiveTable.Properties.IsItem(DefaultDocumentPathPropertyName))
                {
                    // Returns either the path of OrgDataLinkedDocDefaultPath or, if it doesn't exist (the path can also be empty), the database path
                    folderName = Server.OrgApplication.ActiveTable.Properties[DefaultDocumentPathPropertyName].Value;
                    folderName = folderName.Replace(@".\", "");
                }

                // Combine path
                folderName = Path.Combine(dbFile.DirectoryName, folderName);
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(ex, "GetDefaultFolderName() procedure");
                throw (ex);
            }
            return folderName;
        }

        private static string GetDefaultFileName(FileInfo fi)
        {
            string fileName = "";
            try
            {
                fileName = fi.Name;

                // Read property OrgDataLinkedDocDefaultFilePrq of the data table
                if (Server.OrgApplication.ActiveTable.Properties.IsItem(DefaultDocumentNamePrqPropertyName))
                {
                    string sFileName = Server.OrgApplication.ActiveTable.Properties[DefaultDocumentNamePrqPropertyName].Value;
                    int iError;

                    // Is it an expression ?
                    if (Server.ODB.Parser.CheckExpression(sFileName, out iError) == -1)
                    {
                        sFileName = Server.ODB.Parser.CreateRequest(sFileName, OrgDbCreateRequestEnum.ORGDB_CREATEREQUEST_NORMAL).Evaluate(OrgDbFieldEvalModesEnum.ORGDB_FIELDEVALMODE_READ);
                        // The evaluated name gets the source file's extension, e.g. "Invoice" plus
                        // ".msg" gives "Invoice.msg".
                        fileName = sFileName + fi.Extension;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(ex, "GetDefaultFileName() procedure");
                throw (ex);
            }
            return fileName;
        }

        /// <summary>
        /// Removes invalid characters from file name.
        /// </summary>
        /// <param name="fileName">File name only (no path!).</param>
        /// <returns>A valid file name.</returns>
        public static string RemoveInvalidFileNameChars(string fileName)
        {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            foreach (char ch in invalidFileNameChars)
            {
                // Characters are dropped, not replaced, e.g. "a?b" becomes "ab"; a name made only
                // of invalid characters becomes empty. Path separators count as invalid, so a full
                // path would lose its folders.
                fileName = fileName.Replace(ch.ToString(), String.Empty);
            }

            return fileName;
        }

        /// <summary>
        /// Checks if the file name already exists.
        /// </summary>
        /// <param name="fileName">Full file path.</param>
        /// <returns>A new file path or the original one if it doesn't alreay exist.</returns>
        internal static string CheckFileName(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return fileName;
            }

            int counter = 1;
            // The base name is taken once from the original path, so tries run report_1.pdf,
            // report_2.pdf rather than report_1_1.pdf, and the first free name wins.
            string nameOnly = Path.GetFileNameWithoutExtension(fileName);
            while (File.Exists(fileName))
            {
                FileInfo fi = new FileInfo(fileName);
                fileName = Path.Combine(fi.DirectoryName, nameOnly + @"_" + counter.ToString() + fi.Extension);
                counter++;
            }

            return fileName;
        }
    }
}
