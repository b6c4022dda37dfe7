// Stand-in for the orgAnice host (not rebuilt): the fields of a table.
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// The fields of a table.
    /// </summary>
    public class OrgFields : OrgItemList<Field>, Fields
    {
    }
}
