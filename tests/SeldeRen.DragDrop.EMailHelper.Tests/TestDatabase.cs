using System;
using System.IO;
using orgAnice;
using orgAnice.Interop.DbServer;
using SeldeRen.DragDrop.EMailHelper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeldeRen.DragDrop.EMailHelper.Tests
{
    /// <summary>
    /// A stand-in orgAnice database in a temporary folder: an address table with one record and its activity table,
    /// handed to the add-in's <see cref="Server"/> as orgAnice does.
    /// </summary>
    internal sealed class TestDatabase : IDisposable
    {
        /// <summary>
        /// Base names of the activity fields. The constructor's prefix is put in front of each, and
        /// FieldType picks the type.
        /// </summary>
        private static readonly string[] ActivityFieldNames =
            { "Typ", "Betreff", "Memo", "Absender", "AbsenderTechnisch", "Empfaenger", "EmpfaengerTechnisch", "Datum", "Eingang", "Erledigt", "Dokument" };

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fieldPrefix">Prefix of the activity fields; a prefixed field is named by its OSDD_* property, but for the document field, found by its type.</param>
        public TestDatabase(string fieldPrefix = "")
        {
            // A GUID folder per instance keeps test runs from sharing files. Dispose deletes it.
            Folder = Path.Combine(Path.GetTempPath(), "coDDU-Test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Database = new OrgDatabase(Path.Combine(Folder, "Test.odb"));

            Addresses = Database.AddTable("Adressen");
            Addresses.AddField("Name");
            Addresses.AddProperty("ItemExpression", "Adressen.Name");
            // Insert stores the record, so the address table holds exactly one record, "Muster
            // GmbH".
            Addresses.Record = Addresses[false];
            Addresses.Fields["Name"].Value = "Muster GmbH";
            Addresses.Insert();

            Activities = Database.AddTable("Aktivitaeten");
            // The master link makes the address the parent record of every activity.
            Activities.Master = Addresses;
            Activities.AddField("ID");
            Activities.AddField("AusgangsAktivitaetID");
            foreach (string name in ActivityFieldNames)
            {
                Activities.AddField(fieldPrefix + name, FieldType(name));
                // Without a prefix no OSDD_ property is added and the default names apply. The
                // document field never gets one.
                if (fieldPrefix != "" && name != "Dokument")
                {
                    Activities.AddProperty("OSDD_" + name, fieldPrefix + name);
                }
            }
            Activities.AddProperty("LinkRecords1IsActivitiesTable", "TRUE");
            // The item expression follows the prefix, so the shown record text still comes from
            // Betreff.
            Activities.AddProperty("ItemExpression", "Aktivitaeten." + fieldPrefix + "Betreff");

            // Activities start as the active table; tests switch ActiveTable to reach the other
            // paths.
            Application = new OrgApplication { ActiveTable = Activities };
            // The server is not kept here. It is only handed the database and application, as
            // orgAnice does.
            Server server = new Server();
            server.Database = Database;
            server.Application = Application;
        }

        public string Folder { get; private set; }

        public OrgDatabase Database { get; private set; }

        public OrgApplication Application { get; private set; }

        public OrgTable Addresses { get; private set; }

        public OrgTable Activities { get; private set; }

        /// <summary>
        /// Writes <paramref name="content"/> into the file <paramref name="name"/> of the temporary folder.
        /// </summary>
        public string WriteFile(string name, string content)
        {
            string fileName = Path.Combine(Folder, name);
            File.WriteAllText(fileName, content);
            return fileName;
        }

        public void Dispose()
        {
            // Deleting recursively also removes the database and any files written by WriteFile.
            Directory.Delete(Folder, true);
        }

        /// <summary>
        /// Types go by base name; every field not listed is a string.
        /// </summary>
        private static OrgDbFieldTypesEnum FieldType(string name)
        {
            switch (name)
            {
                case "Datum":
                    return OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_DATE;
                case "Eingang":
                case "Erledigt":
                    return OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_BOOL;
                case "Dokument":
                    return OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_DOCUMENT;
                default:
                    return OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_BSTR;
            }
        }
    }
}
