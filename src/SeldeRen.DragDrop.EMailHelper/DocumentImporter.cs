/*
 * Turns items dropped into the application into Activity records: Outlook mails, files on disk,
 * Outlook attachments and dropped browser URLs. Mails and attachments are read from Outlook
 * through late-bound COM and written to the temp folder. Attachments and plain files then go
 * through GetActivityFromFile. Depending on the caller's flag and
 * DatabaseAccessor.IsDocumentSaveAsLinked, an activity gets a document created from the file, a
 * link to it, or only its file name. Most errors are caught and handed back through an out
 * parameter, and failure is signalled by a null or partial result instead of a thrown exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using SeldeRen.DragDrop.EMailHelper.Models;
using Limilabs.Mail;
using Limilabs.Mail.Headers;

namespace SeldeRen.DragDrop.EMailHelper
{
    public class DocumentImporter
    {
        /// <summary>
        /// Used as the title when a selected Outlook mail has a null or empty subject.
        /// </summary>
        private const string NoSubjectText = "Kein Betreff";
        ///<summary>
        ///returns null if fails
        ///</summary>
        public List<Activity> GetActivitiesFromMail(out Exception exception)
        {
            // Reads every item in the selection of the running Outlook explorer as an e-mail
            // activity. If no Outlook instance is running, GetActiveObject throws and the method
            // returns null with that exception in the out parameter.
            exception = null;
            List<Activity> activities = new List<Activity>();

            try
            {
                dynamic olApp = Marshal.GetActiveObject("Outlook.Application");
                dynamic explorer = olApp.ActiveExplorer();
                dynamic selection = explorer.Selection;

                if (selection != null && selection.Count > 0)
                {
                    foreach (var mItem in selection)
                    {
                        Activity activity = new Activity();
                        activity.Sender = mItem.SenderName;
                        activity.Title = !string.IsNullOrEmpty(mItem.Subject) ? mItem.Subject : NoSubjectText;
                        activity.Description = mItem.Body;
                        activity.Type = "E-Mail";
                        activity.Date = mItem.SentOn;
                        activity.SenderEMail = mItem.SenderEmailAddress;
                        if (mItem.Recipients.Count > 0)
                        {
                            // Outlook collections start at 1, so this is the first recipient; only
                            // that one is recorded, even when there are several.
                            dynamic recipient = mItem.Recipients[1];
                            if (recipient != null)
                            {
                                activity.RecipientEMail = recipient.Address;
                                activity.Receiver = recipient.Name;
                            }
                        }

                        // The mail is written as a .msg file to the temp folder so the activity
                        // can refer to a real file.
                        activity.FileName = SaveMail(mItem);
                        // When documents are saved as links, only the temp file name is kept and
                        // no document is created here.
                        if (!DatabaseAccessor.IsDocumentSaveAsLinked())
                        {
                            activity.OrgDocument = Server.ODB.Documents.CreateDocumentFromTemplate(activity.FileName);
                        }

                        activities.Add(activity);
                    }

                    // Dropping the references and forcing a collection lets the runtime release
                    // the COM proxies held for Outlook.
                    olApp = null;
                    explorer = null;
                    selection = null;
                    GC.Collect();

                    return activities;
                }

                olApp = null;
                explorer = null;
                selection = null;
                GC.Collect();

                // An empty selection yields null, not an empty list, so callers cannot tell it
                // apart from an error except by the out exception.
                return null;
            }
            catch (Exception ex)
            {
                exception = ex;
                return null;
            }
        }


        public List<Activity> GetActivitiesFromFiles(string[] fileNames, out Exception exception, bool isLinkedWithoutCopying)
        {
            // Each path is handled on its own: missing paths are skipped, and a failure on one
            // file is caught so the remaining files are still processed. The out exception ends up
            // holding the last error seen, whether it came from GetActivityFromFile or from this
            // loop.
            exception = null;

            List<Activity> activities = new List<Activity>();
            foreach (string fileName in fileNames)
            {
                Activity activity = null;
                try
                {
                    if (File.Exists(fileName))
                    {
                        Exception fileException;
                        activity = GetActivityFromFile(fileName, out fileException, isLinkedWithoutCopying);
                        // The ?? keeps an earlier error when this file succeeded, so a later
                        // success does not clear it.
                        exception = fileException ?? exception;

                        //handle deleted outlook attachments (mails)
                        if (Path.GetExtension(fileName).ToLower() == ".eml")
                        {
                            // For .eml files, the generic values set by GetActivityFromFile are
                            // replaced with values parsed from the message. These are the
                            // file-name title, the creation date and the type Intern.
                            IMail email = new MailBuilder().CreateFromEmlFile(fileName);

                            // The Sender header is preferred, then the first From address; if
                            // neither exists, the sender name and address stay null.
                            MailBox sender = email.Sender ?? email.From.FirstOrDefault();
                            activity.Sender = sender?.Name;
                            activity.Title = email.Subject;
                            activity.Description = email.GetBodyAsText();
                            activity.Type = "E-Mail";
                            // A message without a Date header gets the current time.
                            activity.Date = email.Date ?? DateTime.Now;
                            activity.SenderEMail = sender?.Address;
                            if (email.To.Count > 0)
                            {
                                // The first To entry can hold several mailboxes: its first mailbox
                                // supplies the address, while Receiver takes the entry's own name.
                                if (email.To[0].GetMailboxes().Count > 0)
                                {
                                    activity.RecipientEMail = email.To[0].GetMailboxes()[0].Address;
                                }
                                activity.Receiver = email.To[0].Name;
                            }
                        }

                        activities.Add(activity);
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }

            return activities;
        }


        private Activity GetActivityFromUrl(string url, string title, out Exception exception)
        {
            // Creates an internal activity linking to the URL. If CreateLink throws, the activity
            // is still returned with type and title set, and the exception goes to the out
            // parameter.
            exception = null;
            Activity activity = null;
            try
            {
                activity = new Activity();
                activity.Type = "Intern";
                activity.Title = title;

                activity.OrgDocument = Server.ODB.Documents.CreateLink(url);
            }

            catch (Exception ex)
            {
                exception = ex;
            }

            return activity;
        }

        public Activity GetActivityFromFile(string fileName, out Exception exception, bool isLinkedWithoutCopying)
        {
            // Returns null without an exception when the file does not exist. The title drops
            // folder and extension, so C:\Temp\Offer.pdf becomes Offer; the date is the file's
            // creation time.
            exception = null;
            Activity activity = null;
            try
            {
                if (File.Exists(fileName))
                {
                    FileInfo info = new FileInfo(fileName);
                    activity = new Activity();
                    activity.FileName = fileName;
                    activity.Date = info.CreationTime;
                    activity.Type = "Intern";
                    activity.Title = Path.GetFileNameWithoutExtension(fileName);

                    // There are three outcomes. Linked without copying gives a link to the path.
                    // Otherwise a document is created from the file, unless the database saves
                    // documents as linked, in which case only FileName is set.
                    if (!isLinkedWithoutCopying)
                    {
                        if (!DatabaseAccessor.IsDocumentSaveAsLinked())
                        {
                            CreateDocumentFromTemplate(activity);
                        }
                    }
                    else
                    {
                        activity.OrgDocument = Server.ODB.Documents.CreateLink(activity.FileName);
                    }
                }
            }

            catch (Exception ex)
            {
                exception = ex;
            }

            return activity;
        }

        private void CreateDocumentFromTemplate(Activity activity)
        {
            // Retries document creation while it fails with a COMException, for up to six attempts
            // (i = 0 to 5) with 500 ms pauses. That is at most 2.5 s of waiting before the last
            // failure turns into an exception; other exception types propagate at once.
            bool ok = false;
            for (int i = 0; i <= 5; i++)
            {
                // Success is checked at the top of the loop, so the iteration after a success
                // returns; a success on the last attempt simply ends the loop.
                if (ok)
                {
                    return;
                }
                try
                {
                    activity.OrgDocument = Server.ODB.Documents.CreateDocumentFromTemplate(activity.FileName);
                    ok = true;
                }
                catch (COMException)
                {
                    if (i == 5)
                    {
                        // Replaces the COMException with a readable message; GetActivityFromFile
                        // catches it into its out parameter.
                        throw new Exception("File " + activity.FileName + Environment.NewLine + "is being used by another process. Please try again.");
                    }
                    Thread.Sleep(500);
                }
            }
        }

        ///<summary>
        ///returns Activities from Files if failed => null 
        ///</summary>
        public List<Activity> GetActivitiesFromAttachments(List<string> attachments, out Exception exception, bool isLinkedWithoutCopying)
        {
            // Matches the requested names against the attachments of the first selected Outlook
            // item, saves each match to the temp folder and builds a file activity from it.
            // Returns null for a null list, an empty selection or any error.
            List<Activity> toReturn = new List<Activity>();
            exception = null;

            if (attachments == null)
            {
                return null;
            }
            try
            {
                // Gets Outlook through its ProgID instead of the running object table used by
                // GetActivitiesFromMail.
                dynamic objApp = Activator.CreateInstance(Type.GetTypeFromProgID("Outlook.Application"));
                dynamic selection = objApp.ActiveExplorer().Selection;

                if (selection != null && selection.Count > 0)
                {
                    dynamic mItem = selection[1];
                    foreach (string selectedAttachment in attachments)
                    {
                        // Names are compared exactly, including case, and every attachment with a
                        // matching name produces its own activity.
                        foreach (var attachment in mItem.Attachments)
                        {
                            if (selectedAttachment == attachment.FileName)
                            {
                                string attachmentFile = SaveAttachment(attachment);

                                // SaveAttachment returns a path even when saving failed;
                                // GetActivityFromFile then returns null for a missing file, and
                                // the null check drops it.
                                if (!string.IsNullOrEmpty(attachmentFile))
                                {
                                    Exception attachmentException;
                                    Activity act = GetActivityFromFile(attachmentFile, out attachmentException, isLinkedWithoutCopying);
                                    exception = attachmentException ?? exception;

                                    if (act != null)
                                    {
                                        toReturn.Add(act);
                                    }
                                }
                            }
                        }
                    }
                    return toReturn;
                }

                return null;
            }
            catch (Exception ex)
            {
                exception = ex;
                return null;
            }
        }

        public List<Activity> GetActivitiesFromUrlObject(DataObject urlObject, out Exception exception)
        {
            // Builds at most one link activity from a dropped URL. The URL comes from the Text
            // format, and the title comes from a .url or .website name found in the
            // FileGroupDescriptorW data.
            exception = null;

            List<Activity> activities = new List<Activity>();

            string url = urlObject.GetData("Text").ToString();
            string title = string.Empty;


            using (Stream contents = urlObject.GetData("FileGroupDescriptorW") as Stream)
            {
                if (contents != null)
                {
                    using (StreamReader sr = new StreamReader(contents, System.Text.Encoding.Unicode))
                    {
                        // The descriptor is read as UTF-16 and split on NUL characters with empty
                        // pieces dropped; the loop starts at index 1, so the first piece never
                        // becomes the title.
                        string[] fileGroupDescriptorWData = sr.ReadToEnd().Split(new string[] { "\0" }, StringSplitOptions.RemoveEmptyEntries);
                        for (int loop = 1; loop <= fileGroupDescriptorWData.GetUpperBound(0); loop++)
                        {
                            if (!string.IsNullOrEmpty(fileGroupDescriptorWData[loop].Trim()))
                            {
                                // If several pieces match, the last one wins; with no match the
                                // title stays empty.
                                if (fileGroupDescriptorWData[loop].ToLower().EndsWith(".url") || fileGroupDescriptorWData[loop].ToLower().EndsWith(".website"))
                                {
                                    title = fileGroupDescriptorWData[loop];
                                    // Removes everything from the last dot on, so Home Page.url
                                    // becomes Home Page.
                                    title = title.Remove(title.LastIndexOf("."), title.Length - title.LastIndexOf("."));
                                }
                            }
                        }
                    }
                }
            }

            Activity activity = GetActivityFromUrl(url, title, out exception);
            if (activity != null)
            {
                activities.Add(activity);
            }

            return activities;
        }

        private string CompareAttachments(dynamic attachment, MemoryStream selectedAttachment)
        {
            // Saves the attachment to the temp folder and returns that path only if its bytes
            // equal the given stream; otherwise it returns an empty string. Lengths are compared
            // first so differing sizes skip the byte comparison.
            string fileName = SaveAttachment(attachment);
            MemoryStream newMemStream = new MemoryStream();
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                byte[] bytes = new byte[fileStream.Length];
                fileStream.Read(bytes, 0, (int)fileStream.Length);
                newMemStream.Write(bytes, 0, (int)fileStream.Length);
            }

            if (newMemStream.Length != selectedAttachment.Length)
            {
                return string.Empty;
            }

            newMemStream.Position = 0;
            selectedAttachment.Position = 0;
            var newBytes = newMemStream.ToArray();
            var selectedBytes = selectedAttachment.ToArray();
            if (newBytes.SequenceEqual(selectedBytes))
            {
                return fileName;
            }

            return string.Empty;
        }

        private string SaveAttachment(dynamic attachment)
        {
            // Writes the attachment into the temp folder under its own file name, deleting any
            // existing file of that name first. Failures while deleting or saving are swallowed
            // and the path is returned anyway, so callers must check that the file exists.
            string path = Path.GetTempPath();
            string fileName = attachment.FileName;
            fileName = Path.Combine(path, fileName);

            if(File.Exists(fileName))
            {
                try
                {
                    File.Delete(fileName);
                }
                catch (Exception)
                {
                }
            }

            try
            {
                attachment.SaveAsFile(fileName);
            }
            catch (Exception)
            {
            }
            return fileName;
        }

        private string SaveURL(string title, string content)
        {
            // Writes the content to a .URL file in the temp folder named after the title. If that
            // file already exists it is left unchanged and its path is returned. An empty title
            // falls back to a name built from Path.GetTempFileName, which also creates that empty
            // temp file.
            string path = Path.GetTempPath();

            if (string.IsNullOrEmpty(title))
            {
                title = Path.GetTempFileName();
            }

            string fileName = title + ".URL";
            fileName = FileHandler.RemoveInvalidFileNameChars(fileName);
            fileName = Path.Combine(path, fileName);

            if (!File.Exists(fileName))
            {
                using (StreamWriter wrtr = File.CreateText(fileName))
                {
                    wrtr.WriteLine(content);
                }
            }

            return fileName;
        }

        private string SaveMail(dynamic mItem)
        {
            // Names the file after the subject; a null subject concatenates as an empty string,
            // giving .msg. Invalid characters are removed, and the full path is passed through
            // FileHandler.CheckFileName, whose result is the path given to SaveAs and returned.
            string path = Path.GetTempPath();

            string fileName = mItem.Subject + ".msg";
            fileName = FileHandler.RemoveInvalidFileNameChars(fileName);
            fileName = FileHandler.CheckFileName(Path.Combine(path, fileName));

            mItem.SaveAs(fileName);

            return fileName;
        }
    }
}
