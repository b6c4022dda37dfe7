// Stand-in for Limilabs' Mail.dll (no registry serves it): a recipient, a mailbox or a group of them.
using System.Collections.Generic;

namespace Limilabs.Mail.Headers
{
    /// <summary>
    /// An address header entry: one mailbox or a named group of mailboxes.
    /// </summary>
    public class MailAddress
    {
        private readonly IList<MailBox> _mailboxes;

        public MailAddress(string name, IList<MailBox> mailboxes)
        {
            Name = name;
            _mailboxes = mailboxes;
        }

        /// <summary>
        /// The display name of the mailbox or group.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Returns the mailboxes behind this address.
        /// </summary>
        public IList<MailBox> GetMailboxes()
        {
            return _mailboxes;
        }
    }
}
