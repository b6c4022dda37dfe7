/*
 * Turns whatever was last dropped, or a list of watch-folder files, into activity records in the
 * database. InsertActivity picks the source: a URL, an attachment drop carrying a file descriptor,
 * a file drop, an Outlook message, or virtual files that are first written to the temp folder. The
 * matching DocumentImporter call fills _activities, and InsertActivities then writes each entry
 * through DatabaseAccessor. The public flags must be set before Execute, because they are read
 * when each record is inserted. Import and insert errors go to the view model's MessageText, and
 * unexpected exceptions go to a message box.
 */
using SeldeRen.DragDrop.EMailHelper.Converters;
using SeldeRen.DragDrop.EMailHelper.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;

namespace SeldeRen.DragDrop.EMailHelper.Commands
{
    /// <summary>
    /// Command-Class for InsertActivity.
    /// </summary>
    public class InsertActivityCommand : RelayCommand
    {
        // Private Member
        private List<Activity> _activities;
        private ViewModels.DropViewModel _dropViewModel;
        
        /// <summary>
        /// When this is non-null, the next Execute imports these files instead of the drop and then
        /// clears the list, so each batch is processed once.
        /// </summary>
        public List<FileInfo> WatchFolderFiles { get; set; }

        /// <summary>
        /// Passed to DatabaseAccessor.InsertActivity for every record; the follow-up and
        /// no-follow-up commands set it right before calling Execute.
        /// </summary>
        public Boolean IsFollowUp { get; set; }

        /// <summary>
        /// Also passed to each insert, but InsertActivities resets it to false after a non-null
        /// list, so it must be set again before every run.
        /// </summary>
        public Boolean IsDoneActivity { get; set; }

        public Boolean IsInput { get; set; }

        public Boolean IsLinkedDocWithoutCopying { get; set; }


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dropViewModel"></param>
        public InsertActivityCommand(ViewModels.DropViewModel dropViewModel)
            : base()
        {
            // The command parameter is ignored; all input comes from the view model's
            // DroppedObject and from the properties above.
            this.ExecuteProp = x => InsertActivity();
            this.CanExecuteProp = x => CanInsertActivity();


            _dropViewModel = dropViewModel;
        }


        /// <summary>
        /// Inserts activities for the dropped object or the watch folder files.
        /// </summary>
        private void InsertActivity()
        {
            try
            {
                Boolean isMail = false;

                // Watch-folder files take priority over any dropped data. The list is cleared only
                // after the import, because DeleteFileFromWatchFolder looks files up in it while
                // the records are inserted.
                if (WatchFolderFiles != null)
                {
                    InsertFilesFromWatchFolder();

                    WatchFolderFiles = null;
                }
                else
                {
                    // With no drag data, the method stops after setting the message and nothing is
                    // inserted.
                    if (_dropViewModel.DroppedObject.Data == null)
                    {
                        _dropViewModel.MessageText = "Es sind keine Informationen zum abgelegten Dokument verfügbar." 
                            + System.Environment.NewLine + "Es wird kein Datensatz in der gewählten Tabelle angelegt.";

                        return;
                    }

                    // Cleared so that a list left over from an earlier drop is never inserted
                    // again if no branch below fills it.
                    _activities = null;
                    Exception exception = null;

                    if (_dropViewModel.DroppedObject.IsUrl)
                    {
                        DocumentImporter documentImporter = new DocumentImporter();
                        _activities = documentImporter.GetActivitiesFromUrlObject(_dropViewModel.DroppedObject.Data, out exception);
                    }
                    else
                    {
                        // Drops that carry a ZoneIdentifier format take this branch, and their
                        // file names come from the FileGroupDescriptorW stream as UTF-16 text.
                        if (_dropViewModel.DroppedObject.Data.GetDataPresent("ZoneIdentifier"))
                        {
                            List<String> fileNames = new List<String>();
                            using (Stream stream = _dropViewModel.DroppedObject.Data.GetData("FileGroupDescriptorW") as Stream)
                            {
                                using (StreamReader reader = new StreamReader(stream, Encoding.Unicode))
                                {
                                    // Empty parts are dropped, and the loop starts at index 1 so
                                    // the first part is skipped. For example "a\0b\0\0c" splits
                                    // into [a, b, c] and yields b and c.
                                    string[] subs = reader.ReadToEnd().Split(new string[] { "\0" }, StringSplitOptions.RemoveEmptyEntries);

                                    for (int i = 1; i <= subs.GetUpperBound(0); i++)
                                    {
                                        if (!String.IsNullOrEmpty(subs[i].Trim()))
                                        {
                                            fileNames.Add(subs[i]);
                                        }
                                    }
                                }
                            }

                            DocumentImporter documentImporter = new DocumentImporter();
                            if (fileNames != null)
                            {
                                _activities = documentImporter.GetActivitiesFromAttachments(fileNames, out exception, IsLinkedDocWithoutCopying);
                            }
                        }
                        else
                        {
                            // Outlook bietet mehrere Möglichkeiten die Datei zu hinterlegen
                            // Diese Abfrage versucht alle Möglichkeiten abzudecken
                            MailDataObject mailDataObject = new MailDataObject(_dropViewModel.DroppedObject.Data);
                            string[] fileNames = new string[0];
                            // Takes the file list from the drop if one is present, allowing
                            // conversion; otherwise fileNames stays empty and the descriptor names
                            // are tried next.
                            if (mailDataObject.GetDataPresent(DataFormats.FileDrop, true))
                            {
                                fileNames = mailDataObject.GetData(DataFormats.FileDrop) as string[];
                            }

                            if (fileNames.Length == 0)
                            {
                                fileNames = (string[])mailDataObject.GetData("FileGroupDescriptorW");

                                if (fileNames.Length > 0)
                                {
                                    // If Drag & Drop is used to add a MSG-File
                                    if (Path.GetExtension(fileNames[0]).ToLower() == ".msg")
                                    {
                                        isMail = true;

                                        DocumentImporter documentImporter = new DocumentImporter();

                                        _activities = documentImporter.GetActivitiesFromMail(out exception);
                                    }
                                    else
                                    {
                                        // A trailing separator is added so that the prefix test
                                        // below only matches paths inside the temp folder itself.
                                        string path = Path.GetFullPath(Path.GetTempPath());
                                        if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                        {
                                            path += Path.DirectorySeparatorChar;
                                        }

                                        for (int fc = 0; fc < fileNames.Length; fc++)
                                        {
                                            string targetPath = Path.GetFullPath(Path.Combine(path, fileNames[fc]));
                                            // A name that resolves outside the temp folder throws.
                                            // For example, with temp "C:\T\" the name "..\a.txt"
                                            // resolves to "C:\a.txt" and is rejected. The outer
                                            // catch shows this message, and no records are
                                            // inserted.
                                            if (!targetPath.StartsWith(path, StringComparison.OrdinalIgnoreCase))
                                            {
                                                throw new InvalidOperationException("Der Dateiname '" + fileNames[fc] + "' ist ungültig.");
                                            }
                                            // Each entry is replaced by its temp path, so the file
                                            // import below reads the copies written here. Contents
                                            // are fetched by the same index fc as the name.
                                            fileNames[fc] = targetPath;
                                            byte[] fileContent = ((MemoryStream)mailDataObject.GetData("FileContents", fc)).ToArray();

                                            try
                                            {
                                                BinaryWriter writer = new BinaryWriter(File.Create(fileNames[fc]));
                                                writer.Write(fileContent);
                                                writer.Flush();
                                                writer.Close();
                                            }
                                            catch (Exception)
                                            {
                                                throw;
                                            }
                                        }
                                    }
                                }
                            }

                            // Runs for real files and for the temp copies, but not after the mail
                            // branch.
                            if (fileNames != null && fileNames.Length > 0 && !String.IsNullOrEmpty(fileNames[0]) && !isMail)
                            {
                                DocumentImporter documentImporter = new DocumentImporter();
                                _activities = documentImporter.GetActivitiesFromFiles(fileNames, out exception, IsLinkedDocWithoutCopying);
                            }
                        }
                    }

                    // Insert Activity
                    InsertActivities();

                    // An import error replaces MessageText and so overwrites any insert errors
                    // that InsertActivities appended just before.
                    if (exception != null)
                    {
                        _dropViewModel.MessageText = exception.Message;
                    }
                }
            }
            catch (Exception exc)
            {
                // The message box title adds the assembly version to the product name.
                MessageBox.Show(exc.Message, string.Format("orgAnice Drag & Drop Utility {0}", typeof(InsertActivityCommand).Assembly.GetName().Version.ToString()), MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Inserts the collected activities into the database.
        /// </summary>
        private void InsertActivities()
        {
            // A null list shows the no-data message. An empty list inserts nothing and sets no
            // message.
            if (_activities != null)
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor();
                foreach (Activity activity in _activities)
                {
                    Exception exception;

                    databaseAccessor.InsertActivity(activity, out exception, this.IsFollowUp, this.IsDoneActivity, this.IsInput);

                    if (exception != null)
                    {
                        // Errors are collected one per line, so one failed record does not stop
                        // the rest of the batch.
                        if (String.IsNullOrEmpty(_dropViewModel.MessageText))
                        {
                            _dropViewModel.MessageText = exception.Message;
                        }
                        else
                        {
                            _dropViewModel.MessageText = _dropViewModel.MessageText + System.Environment.NewLine + exception.Message;
                        }
                    }
                    else
                    {
                        // The source file is removed only after a successful insert, and only when
                        // it is in WatchFolderFiles.
                        DeleteFileFromWatchFolder(activity.FileName);
                    }
                }

                IsDoneActivity = false;
            }
            else
            {
                _dropViewModel.MessageText = "Es sind keine Informationen zum abgelegten Dokument verfügbar."
                    + System.Environment.NewLine + "Es wird kein Datensatz in der gewählten Tabelle angelegt.";
            }
        }

        private void DeleteFileFromWatchFolder(String fileName)
        {
            if (WatchFolderFiles == null)
            {
                return;
            }

            // The match is an exact, case-sensitive comparison of the full path with the
            // activity's FileName.
            FileInfo fileInfo = WatchFolderFiles.Find(fiToFind => fiToFind.FullName == fileName);
            if (fileInfo != null) 
            {
                // Delete errors are ignored, so a locked file simply stays in the folder.
                try
                {
                    if (fileInfo.Exists)
                    {
                        fileInfo.Delete();
                    }
                }
                catch (Exception)
                { }
            }
        }

        private void InsertFilesFromWatchFolder()
        {
            if (WatchFolderFiles == null)
            {
                return;
            }

            List<String> fileNames = new List<string>();
            foreach(FileInfo fileInfo in WatchFolderFiles)
            {
                fileNames.Add(fileInfo.FullName);
            }

            string[] fileNameArray = fileNames.ToArray();
            Exception exception = null;
            // The importer is only called when there is at least one non-empty name. The insert
            // and the error message then work as for a drop.
            if (fileNameArray != null && fileNameArray.Length > 0 && !String.IsNullOrEmpty(fileNameArray[0]))
            {
                DocumentImporter documentImporter = new DocumentImporter();
                _activities = documentImporter.GetActivitiesFromFiles(fileNameArray, out exception, IsLinkedDocWithoutCopying);
            }

            // Insert Activities
            InsertActivities();

            if (exception != null)
            {
                _dropViewModel.MessageText = exception.Message;
            }
        }



        /// <summary>
        /// true, if CanInsertActivity.
        /// </summary>
        /// <returns></returns>
        private bool CanInsertActivity()
        {
            return true;
        }
    }
}
