using System;
using orgAnice.Interop.DbServer;

namespace SeldeRen.DragDrop.EMailHelper.Models
{
    /// <summary>
    /// An activity or document that is inserted as a record into the active table.
    /// </summary>
    public class Activity
    {
        public string Type { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string Sender { get; set; }

        public DateTime Date { get; set; }

        public string SenderEMail { get; set; }

        public string RecipientEMail { get; set; }

        public string Receiver { get; set; }

        /// <summary>
        /// The file the activity was created from.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The document stored in the record, null while it is not created.
        /// </summary>
        public Document OrgDocument { get; set; }
    }
}
