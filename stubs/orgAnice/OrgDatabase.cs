// Stand-in for the orgAnice host (not rebuilt): the database with its tables, documents, parser and licences.
using System.Collections.Generic;
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// An orgAnice database in memory. It holds the base licence only: no add-on licence, no test licence.
    /// </summary>
    public class OrgDatabase : Database
    {
        private const string BaseLicenseName = "orgAnice";
        private const int BaseLicenseSerialNumber = 100001;

        private readonly OrgLicenses _licenses = new OrgLicenses();

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fileName">The database file; linked documents are kept beside it.</param>
        public OrgDatabase(string fileName)
        {
            FileName = fileName;
            Documents = new OrgDocuments();
            Parser = new OrgParser(this);
            LicenseType = OrgDbLicenseEnum.ORGDB_LICENSE_PERMANENT;
            _licenses.Add(BaseLicenseName, new OrgLicense(BaseLicenseName, BaseLicenseSerialNumber));
        }

        public List<OrgTable> Tables { get; } = new List<OrgTable>();

        public Licenses Licenses
        {
            get { return _licenses; }
        }

        public OrgDbLicenseEnum LicenseType { get; set; }

        public Documents Documents { get; private set; }

        public string FileName { get; private set; }

        public Parser Parser { get; private set; }

        public OrgTable AddTable(string title)
        {
            OrgTable table = new OrgTable(title);
            Tables.Add(table);
            return table;
        }
    }
}
