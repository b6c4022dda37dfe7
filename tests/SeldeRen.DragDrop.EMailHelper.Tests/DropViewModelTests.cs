/*
 * Builds DropViewModel against a TestDatabase and drives its commands and Drop directly, with no
 * window. It covers the about box, the message area and the checks Drop makes on the active table
 * before importing. It also covers the question shown before closing, whose yes raises
 * CloseConfirmed.
 */
using System;
using SeldeRen.DragDrop.EMailHelper.Models;
using SeldeRen.DragDrop.EMailHelper.ViewModels;
using Xunit;

namespace SeldeRen.DragDrop.EMailHelper.Tests
{
    /// <summary>
    /// The drop window's view model and its commands, created as Server.OpenDropWindow creates it.
    /// </summary>
    public class DropViewModelTests
    {
        [Fact]
        public void AboutBoxHelpAndMessageCommands()
        {
            using (new TestDatabase())
            {
                DropViewModel dropViewModel = new DropViewModel();
                Assert.Equal("Die Lizenz ist abgelaufen.", dropViewModel.AboutViewModel.LicenseInfo);
                Assert.False(dropViewModel.IsTrial);

                dropViewModel.ShowAboutBoxCommand.Execute(null);
                Assert.True(dropViewModel.AboutViewModel.IsVisible);
                dropViewModel.CloseAboutBoxCommand.Execute(null);
                Assert.False(dropViewModel.AboutViewModel.IsVisible);

                // With no help file at hand, the command shows a missing-file message instead of
                // opening help.
                dropViewModel.OpenHelpCommand.Execute(null);
                Assert.StartsWith("Leider fehlt die betreffende Datei", dropViewModel.MessageText);
                Assert.True(dropViewModel.IsMessageVisible);
                // While a message is visible the info popup cannot be opened: setting PopUpOpen to
                // true leaves it false.
                dropViewModel.PopupViewModel.PopUpOpen = true;
                Assert.False(dropViewModel.PopupViewModel.PopUpOpen);

                dropViewModel.CloseMessageCommand.Execute(null);
                // Closing the message resets the text to an empty string, not null.
                Assert.Equal(string.Empty, dropViewModel.MessageText);
                Assert.False(dropViewModel.IsMessageVisible);
            }
        }

        [Fact]
        public void DropChecksTheActiveTable()
        {
            using (TestDatabase db = new TestDatabase())
            {
                // A record is inserted first so that a Drop on the activity table passes its
                // checks.
                new DatabaseAccessor().InsertActivity(new Activity { Title = "Erstkontakt" }, out _);
                DropViewModel dropViewModel = new DropViewModel();

                // Drop with null data shows the follow-up option and sets IsInput on the insert
                // command without adding a record, as the single record at the end shows.
                dropViewModel.Drop(null);
                Assert.True(dropViewModel.IsFollowVisible);
                Assert.True(dropViewModel.InsertActivityCommand.IsInput);

                // The address table is neither an activity table nor a document table, so Drop
                // refuses it with a message.
                db.Application.ActiveTable = db.Addresses;
                dropViewModel.Drop(null);
                Assert.Contains("weder eine Aktivitäten- noch eine Dokumententabelle", dropViewModel.MessageText);

                // A new table whose master has no record: Drop names the master table Projekte in
                // its message and inserts nothing.
                db.Application.ActiveTable = db.Database.AddTable("Notizen");
                ((orgAnice.OrgTable)db.Application.ActiveTable).Master = db.Database.AddTable("Projekte");
                dropViewModel.Drop(null);
                Assert.StartsWith("In der Tabelle 'Projekte' ist kein Datensatz ausgewählt.", dropViewModel.MessageText);
                Assert.Single(db.Activities.Records);
            }
        }

        [Fact]
        public void CloseQuestion()
        {
            using (new TestDatabase())
            {
                CloseMessageViewModel closeMessage = new DropViewModel().CloseMessageViewModel;
                bool closed = false;
                // The flag records whether CloseConfirmed fired, which only the yes answer should
                // cause.
                closeMessage.CloseConfirmed += (sender, e) => closed = true;

                closeMessage.IsVisible = true;
                // No hides the question without raising CloseConfirmed.
                closeMessage.NoCommand.Execute(null);
                Assert.False(closeMessage.IsVisible);
                Assert.False(closed);

                closeMessage.IsVisible = true;
                closeMessage.YesCommand.Execute(null);
                Assert.True(closed);
            }
        }
    }
}
