using System.Runtime.InteropServices;
using orgAnice.Interop.DbServer;
using SeldeRen.DragDrop.EMailHelper.ViewModels;

namespace SeldeRen.DragDrop.EMailHelper
{
    /// <summary>
    /// The COM class that orgAnice creates: it receives the database and the application and opens the drop window.
    /// </summary>
    [ComVisible(true)]
    [Guid("4C9E2A71-6B35-4D8F-A0E3-2F7B5C1D9E46")]
    [ProgId("SeldeRen.DragDrop.EMailHelper.Server")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Server : ServerInterface
    {
        /// <summary>
        /// The orgAnice database handed in by the host.
        /// </summary>
        public static Database ODB { get; private set; }

        /// <summary>
        /// The orgAnice application handed in by the host.
        /// </summary>
        public static orgAnice.Interop.Data.Application OrgApplication { get; private set; }

        public Database Database
        {
            get { return ODB; }
            set { ODB = value; }
        }

        public orgAnice.Interop.Data.Application Application
        {
            get { return OrgApplication; }
            set { OrgApplication = value; }
        }

        /// <summary>
        /// Opens the drop window.
        /// </summary>
        public void OpenDropWindow()
        {
            DropWindow dropWindow = new DropWindow(new DropViewModel());
            dropWindow.Show();
        }
    }
}
