// Stand-in for Limilabs' Mail.dll (no registry serves it): reads an .eml file through MimeKit.
using MimeKit;

namespace Limilabs.Mail
{
    /// <summary>
    /// Creates mails from their MIME form.
    /// </summary>
    public class MailBuilder
    {
        /// <summary>
        /// Parses the .eml file <paramref name="fileName"/>.
        /// </summary>
        public IMail CreateFromEmlFile(string fileName)
        {
            return new MimeMail(MimeMessage.Load(fileName));
        }
    }
}
