// Stand-in for the orgAnice host (not rebuilt): the properties of a table.
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// The properties of a table.
    /// </summary>
    public class OrgProperties : OrgItemList<Property>, Properties
    {
    }
}
