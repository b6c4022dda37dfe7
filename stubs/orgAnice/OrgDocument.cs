// Stand-in for the orgAnice host (not rebuilt): a document stored in the database or linked to a file.
namespace orgAnice
{
    /// <summary>
    /// A document: the content of a file, or a link to it.
    /// </summary>
    public class OrgDocument : Interop.DbServer.Document
    {
        public OrgDocument(string source, byte[] content)
        {
            Source = source;
            Content = content;
        }

        /// <summary>
        /// The file or link the document was made from.
        /// </summary>
        public string Source { get; private set; }

        /// <summary>
        /// The stored content, null for a link.
        /// </summary>
        public byte[] Content { get; private set; }
    }
}
