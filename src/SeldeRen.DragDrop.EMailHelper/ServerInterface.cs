/*
 * Contract, identified by its own Guid, for a component that is handed the interop Database and
 * Application objects and can be asked to open the drop window.
 */
using System.Runtime.InteropServices;

namespace SeldeRen.DragDrop.EMailHelper
{

    [Guid("0F207513-F6F0-4316-A8B3-833BF37D3CE1")]
    public interface ServerInterface
    {
        orgAnice.Interop.DbServer.Database Database { get; set; }
        orgAnice.Interop.Data.Application Application { get; set; }
        void OpenDropWindow();
    }
}
