/*
 * Fills the drop window's info popup from the active table with SetValues. It does this once on
 * the activity table with its address master and once on the address table itself.
 */
using System;
using SeldeRen.DragDrop.EMailHelper.Models;
using SeldeRen.DragDrop.EMailHelper.ViewModels;
using Xunit;

namespace SeldeRen.DragDrop.EMailHelper.Tests
{
    /// <summary>
    /// The info popup over the drop window.
    /// </summary>
    public class PopupViewModelTests
    {
        [Fact]
        public void ShowsTheActiveRecordAndItsMaster()
        {
            using (TestDatabase db = new TestDatabase())
            {
                new DatabaseAccessor().InsertActivity(new Activity { Title = "Erstkontakt" }, out _);
                PopupViewModel popup = new DropViewModel().PopupViewModel;

                // Values are read only when SetValues runs, so it is called again after the active
                // table changes.
                popup.SetValues();

                Assert.Equal("Aktivitaeten", popup.TableTitle);
                Assert.Equal("Erstkontakt", popup.ActiveRecord);
                // The parent is the master address record, shown through its ItemExpression
                // Adressen.Name.
                Assert.Equal("Muster GmbH", popup.ParentRecord);
                Assert.True(popup.ParentVisible);
                Assert.False(popup.MasterVisible);
                Assert.True(popup.IsAppropriateTable);

                db.Application.ActiveTable = db.Addresses;
                popup.SetValues();

                Assert.Equal("Muster GmbH", popup.ActiveRecord);
                // The address table has no master, so no parent is shown and it is not flagged as
                // a table for drops.
                Assert.False(popup.IsAppropriateTable);
                Assert.False(popup.ParentVisible);
            }
        }
    }
}
