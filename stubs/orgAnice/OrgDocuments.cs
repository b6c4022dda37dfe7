// Stand-in for the orgAnice host (not rebuilt): creates documents from files and links.
using System.IO;
using System.Runtime.InteropServices;
using orgAnice.Interop.DbServer;

namespace orgAnice
{
    /// <summary>
    /// The documents of the database.
    /// </summary>
    public class OrgDocuments : Documents
    {
        /// <summary>
        /// Stores the content of <paramref name="bstrTemplateFileName"/> in a new document.
        /// </summary>
        public Document CreateDocumentFromTemplate(string bstrTemplateFileName)
        {
            try
            {
                return new OrgDocument(bstrTemplateFileName, File.ReadAllBytes(bstrTemplateFileName));
            }
            catch (IOException ex)
            {
                throw new COMException(ex.Message);
            }
        }

        /// <summary>
        /// Creates a document that links to <paramref name="bstrLinkName"/>.
        /// </summary>
        public Document CreateLink(string bstrLinkName)
        {
            return new OrgDocument(bstrLinkName, null);
        }
    }
}
