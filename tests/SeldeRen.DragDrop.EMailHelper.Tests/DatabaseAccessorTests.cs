using System;
using orgAnice;
using SeldeRen.DragDrop.EMailHelper.Models;
using Xunit;

namespace SeldeRen.DragDrop.EMailHelper.Tests
{
    /// <summary>
    /// How an activity is written into the active table.
    /// </summary>
    public class DatabaseAccessorTests
    {
        /// <summary>
        /// Builds an internal activity dated 1 December 2026 whose document has the title as its
        /// source name and empty content, so a test can find the document again by its Source.
        /// </summary>
        private static Activity Activity(string title)
        {
            return new Activity { Type = "Intern", Title = title, Date = new DateTime(2026, 12, 1), OrgDocument = new OrgDocument(title, new byte[0]) };
        }

        [Fact]
        public void FieldNamesComeFromOsddPropertiesAndFollowUpLinksTheActiveRecord()
        {
            using (TestDatabase db = new TestDatabase("Akt_"))
            {
                // The first insert uses the default arguments, and its generated ID is read back
                // so the follow-up can be checked against it.
                new DatabaseAccessor().InsertActivity(Activity("Erstkontakt"), out Exception first);
                string firstID = db.Activities.Records[0]["ID"] as string;

                // The three explicit flags make this call link to the record inserted first and
                // store Erledigt as true and Eingang as false, as the assertions below show.
                new DatabaseAccessor().InsertActivity(Activity("Nachfassen"), out Exception followUp, true, true, false);

                Assert.Null(first);
                Assert.Null(followUp);
                // The record inserted without a follow-up gets the value ZZZZZZZZ in
                // AusgangsAktivitaetID; only the follow-up carries the first record's ID.
                Assert.Equal("ZZZZZZZZ", db.Activities.Records[0]["AusgangsAktivitaetID"]);
                var record = db.Activities.Records[1];
                Assert.Equal(firstID, record["AusgangsAktivitaetID"]);
                // With the prefix Akt_, each value lands in the field named by its OSDD_ property,
                // so Betreff goes to Akt_Betreff. Akt_Dokument has no such property and is found
                // by its document type.
                Assert.Equal("Nachfassen", record["Akt_Betreff"]);
                Assert.Equal("Intern", record["Akt_Typ"]);
                Assert.Equal(new DateTime(2026, 12, 1), record["Akt_Datum"]);
                Assert.Equal(false, record["Akt_Eingang"]);
                Assert.Equal(true, record["Akt_Erledigt"]);
                Assert.Equal("Nachfassen", ((OrgDocument)record["Akt_Dokument"]).Source);
            }
        }

        [Fact]
        public void RefusedSaveNamesTheField()
        {
            using (TestDatabase db = new TestDatabase())
            {
                OrgField subject = (OrgField)db.Activities.Fields["Betreff"];
                // The check refuses exactly the title gesperrt, so both inserts below fail on
                // Betreff.
                subject.SaveCheck = value => (string)value != "gesperrt";
                new DatabaseAccessor().InsertActivity(Activity("gesperrt"), out Exception withoutMessage);
                // The first run has no message expression, so its refusal names only the field.
                // This expression's result is put on its own line before that text in the second
                // run.
                subject.SaveCheckErrorMessagePrq = db.Database.Parser.CreateRequest("\"Dieser Betreff ist nicht erlaubt.\"");

                new DatabaseAccessor().InsertActivity(Activity("gesperrt"), out Exception withMessage);

                Assert.Equal("Ungültiger Wert im Feld 'Betreff'!", withoutMessage.Message);
                Assert.Equal("Dieser Betreff ist nicht erlaubt." + Environment.NewLine + "Ungültiger Wert im Feld 'Betreff'!", withMessage.Message);
                // Neither refused insert leaves a record behind.
                Assert.Empty(db.Activities.Records);
            }
        }
    }
}
