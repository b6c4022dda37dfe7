// Stand-in for the orgAnice host (not rebuilt): the licences of the database.
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// The licences of the database.
    /// </summary>
    public class OrgLicenses : OrgItemList<License>, Licenses
    {
    }
}
