// Stand-in for the orgAnice host (not rebuilt): a licence whose login always refuses.
using System.Runtime.InteropServices;

namespace orgAnice
{
    /// <summary>
    /// A licence of the database.
    /// </summary>
    public class OrgLicense : Interop.DbServer.License
    {
        public OrgLicense(string name, int serialNumber)
        {
            Name = name;
            SerialNumber = serialNumber;
        }

        public string Name { get; private set; }

        public int SerialNumber { get; private set; }

        /// <summary>
        /// Refuses: the stand-in grants no licence.
        /// </summary>
        public void Login()
        {
            throw new COMException("Die Lizenz '" + Name + "' kann nicht angemeldet werden.");
        }
    }
}
