// Stand-in for the orgAnice host (not rebuilt): does orgAnice's part of starting the add-in and no more.
using System;
using System.IO;
using System.Windows.Threading;
using orgAnice.Interop.DbServer;
using SeldeRen.DragDrop.EMailHelper;

namespace orgAnice
{
    /// <summary>
    /// Builds a small database, hands it to the add-in's <see cref="Server"/> and opens the drop window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            OrgDatabase database = new OrgDatabase(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Beispiel.odb"));

            OrgTable addresses = database.AddTable("Adressen");
            addresses.AddField("ID");
            addresses.AddField("Name");
            addresses.AddProperty("ItemExpression", "Adressen.Name");
            addresses.Record = addresses[false];
            addresses.Fields["Name"].Value = "Muster GmbH";
            addresses.Insert();

            OrgTable activities = database.AddTable("Aktivitaeten");
            activities.Master = addresses;
            foreach (string name in new[] { "ID", "AusgangsAktivitaetID", "Typ", "Betreff", "Memo", "Absender", "AbsenderTechnisch", "Empfaenger", "EmpfaengerTechnisch" })
            {
                activities.AddField(name);
            }
            activities.AddField("Datum", OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_DATE);
            activities.AddField("Eingang", OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_BOOL);
            activities.AddField("Erledigt", OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_BOOL);
            activities.AddField("Dokument", OrgDbFieldTypesEnum.ORGDB_FIELDTYPE_DOCUMENT);
            activities.AddProperty("LinkRecords1IsActivitiesTable", "TRUE");
            activities.AddProperty("ItemExpression", "Aktivitaeten.Betreff");

            Server server = new Server();
            server.Database = database;
            server.Application = new OrgApplication { ActiveTable = activities };
            server.OpenDropWindow();

            Dispatcher.Run();
        }
    }
}
