// Stand-in for Limilabs' Mail.dll (no registry serves it): one mailbox with its name and address.
namespace Limilabs.Mail.Headers
{
    /// <summary>
    /// A single mailbox.
    /// </summary>
    public class MailBox
    {
        public MailBox(string name, string address)
        {
            Name = name;
            Address = address;
        }

        /// <summary>
        /// The display name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The e-mail address.
        /// </summary>
        public string Address { get; private set; }
    }
}
