/*
 * Runs files through DocumentImporter.GetActivitiesFromFiles and then inserts each resulting
 * Activity with DatabaseAccessor.InsertActivity, checking the records that land in the activity
 * table. A plain file becomes an internal activity that holds its content. An .eml file becomes a
 * mail activity with sender, recipient, date and body. With SaveDocumentInDatabase set to FALSE,
 * the document is copied into a folder and kept only as a link. The folder and file name of that
 * copy come either from a fixed relative path or from expressions evaluated against the current
 * records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using orgAnice;
using SeldeRen.DragDrop.EMailHelper.Models;
using Xunit;

namespace SeldeRen.DragDrop.EMailHelper.Tests
{
    /// <summary>
    /// Dropped files and mails become records of the active table, as InsertActivityCommand inserts them.
    /// </summary>
    public class DocumentImporterTests
    {
        /// <summary>
        /// Imports with the last argument false and asserts no import exception was reported. Each
        /// activity is then inserted with the flags false, false, true, and each insert is asserted
        /// to succeed. The activities are returned so a caller can count them.
        /// </summary>
        private static List<Activity> Insert(params string[] fileNames)
        {
            List<Activity> activities = new DocumentImporter().GetActivitiesFromFiles(fileNames, out Exception importException, false);
            Assert.Null(importException);
            foreach (Activity activity in activities)
            {
                new DatabaseAccessor().InsertActivity(activity, out Exception insertException, false, false, true);
                Assert.Null(insertException);
            }
            return activities;
        }

        [Fact]
        public void FilesBecomeActivitiesWithTheirDocument()
        {
            using (TestDatabase db = new TestDatabase())
            {
                string offer = db.WriteFile("Angebot.txt", "Angebot");
                string invoice = db.WriteFile("Rechnung.pdf", "Rechnung");

                // Three names go in but only two activities come out: the missing fehlt.txt is
                // skipped without any exception, since Insert asserts that none was reported.
                Assert.Equal(2, Insert(offer, Path.Combine(db.Folder, "fehlt.txt"), invoice).Count);

                Assert.Equal(2, db.Activities.Records.Count);
                Dictionary<string, object> record = db.Activities.Records[0];
                Assert.Equal("Intern", record["Typ"]);
                Assert.Equal("Angebot", record["Betreff"]);
                Assert.Equal(true, record["Eingang"]);
                Assert.Equal(false, record["Erledigt"]);
                // The document keeps the file's exact bytes in the record itself, unlike the
                // linked case below, where Content is null.
                Assert.Equal(File.ReadAllBytes(offer), ((OrgDocument)record["Dokument"]).Content);
                Assert.Equal("Rechnung", db.Activities.Records[1]["Betreff"]);

                // A file that fails stays reported though a later file of the same drop succeeds.
                string empty = db.WriteFile("Leer.eml", "");
                // An empty .eml counts as a failure, unlike a missing file, which is skipped
                // silently.
                new DocumentImporter().GetActivitiesFromFiles(new[] { empty, offer }, out Exception exception, false);
                Assert.NotNull(exception);
            }
        }

        [Fact]
        public void EmlFileBecomesMailActivity()
        {
            using (TestDatabase db = new TestDatabase())
            {
                // The header block ends at the first empty line (CRLF CRLF), and the rest is the
                // plain-text body that ends up in Memo.
                string mail = db.WriteFile("Angebot.eml",
                    "From: Erika Mustermann <erika@example.com>\r\n" +
                    "To: Max Muster <max@example.com>\r\n" +
                    "Subject: Ihr Angebot\r\n" +
                    "Date: Tue, 01 Dec 2026 10:30:00 +0000\r\n" +
                    "Content-Type: text/plain; charset=utf-8\r\n\r\n" +
                    "Hallo Max,\r\nanbei das Angebot.\r\n");

                Insert(mail);

                Dictionary<string, object> record = Assert.Single(db.Activities.Records);
                // The type is E-Mail rather than Intern, and the title is taken from the Subject
                // header.
                Assert.Equal("E-Mail", record["Typ"]);
                Assert.Equal("Ihr Angebot", record["Betreff"]);
                Assert.Contains("anbei das Angebot.", (string)record["Memo"]);
                // The display names from the From and To headers go to Absender and Empfaenger,
                // and the bare addresses go to the Technisch fields.
                Assert.Equal("Erika Mustermann", record["Absender"]);
                Assert.Equal("erika@example.com", record["AbsenderTechnisch"]);
                Assert.Equal("Max Muster", record["Empfaenger"]);
                Assert.Equal("max@example.com", record["EmpfaengerTechnisch"]);
                // The Date header at +0000 is stored converted to local time, so the expected
                // value is converted the same way on whatever machine runs the test.
                Assert.Equal(new DateTimeOffset(2026, 12, 1, 10, 30, 0, TimeSpan.Zero).LocalDateTime, record["Datum"]);
                // The document holds the whole .eml file, headers included, not only the body.
                Assert.Equal(File.ReadAllBytes(mail), ((OrgDocument)record["Dokument"]).Content);
            }
        }

        [Fact]
        public void LinkedDocumentsAreCopiedBesideTheDatabase()
        {
            using (TestDatabase db = new TestDatabase())
            {
                // FALSE makes the import store a link instead of the content, and the relative
                // default path resolves against the database folder, as the copy path checked
                // below shows.
                db.Activities.AddProperty("SaveDocumentInDatabase", "FALSE");
                db.Activities.AddProperty("OrgDataLinkedDocDefaultPath", @".\Dokumente");
                string linkFolder = Path.Combine(db.Folder, "Dokumente");
                Directory.CreateDirectory(linkFolder);
                // A file named Angebot.txt already lies in the link folder, so the copy must not
                // take that name.
                File.WriteAllText(Path.Combine(linkFolder, "Angebot.txt"), "älter");
                string offer = db.WriteFile("Angebot.txt", "Angebot");

                Insert(offer);

                // Because Angebot.txt is taken, the copy gets _1 appended before the extension.
                string copy = Path.Combine(linkFolder, "Angebot_1.txt");
                Assert.Equal("Angebot", File.ReadAllText(copy));
                OrgDocument document = (OrgDocument)db.Activities.Records[0]["Dokument"];
                Assert.Equal(copy, document.Source);
                // A linked document keeps only its path as Source and has no Content.
                Assert.Null(document.Content);
            }
        }

        [Fact]
        public void LinkedDocumentFolderAndNameComeFromExpressions()
        {
            using (TestDatabase db = new TestDatabase())
            {
                db.Activities.AddProperty("SaveDocumentInDatabase", "FALSE");
                // The path and file name expressions join fixed text with a field of the master
                // address and a field of the new activity, and the result is again placed under
                // the database folder.
                db.Activities.AddProperty("OrgDataLinkedDocDefaultPathPrq", "\"Ablage \" & Adressen.Name");
                db.Activities.AddProperty("OrgDataLinkedDocDefaultFilePrq", "\"Dok\" & Aktivitaeten.ID");

                Insert(db.WriteFile("Angebot.txt", "Angebot"));

                // Ablage plus the address name Muster GmbH gives the folder, and Dok plus the new
                // record's ID 00000001 gives the name. The source file's .txt extension is kept.
                string copy = Path.Combine(db.Folder, "Ablage Muster GmbH", "Dok00000001.txt");
                Assert.Equal(copy, ((OrgDocument)db.Activities.Records[0]["Dokument"]).Source);
                Assert.True(File.Exists(copy));
            }
        }
    }
}
