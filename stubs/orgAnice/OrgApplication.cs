// Stand-in for the orgAnice host (not rebuilt): the application with its active table.
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// The orgAnice application.
    /// </summary>
    public class OrgApplication : Interop.Data.Application
    {
        public Table ActiveTable { get; set; }
    }
}
