// Stand-in for Limilabs' Mail.dll (no registry serves it): an IMail over a MimeKit message.
using System;
using System.Collections.Generic;
using System.Linq;
using Limilabs.Mail.Headers;
using MimeKit;

namespace Limilabs.Mail
{
    /// <summary>
    /// An <see cref="IMail"/> that reads a parsed MimeKit message.
    /// </summary>
    internal class MimeMail : IMail
    {
        private readonly MimeMessage _message;

        public MimeMail(MimeMessage message)
        {
            _message = message;
        }

        public MailBox Sender
        {
            get
            {
                return _message.Sender == null ? null : ToMailBox(_message.Sender);
            }
        }

        public IList<MailBox> From
        {
            get { return _message.From.Mailboxes.Select(ToMailBox).ToList(); }
        }

        public string Subject
        {
            get { return _message.Subject; }
        }

        public DateTime? Date
        {
            get { return _message.Headers.Contains(HeaderId.Date) ? _message.Date.LocalDateTime : (DateTime?)null; }
        }

        public IList<MailAddress> To
        {
            get { return _message.To.Select(ToMailAddress).ToList(); }
        }

        public string GetBodyAsText()
        {
            return _message.TextBody ?? string.Empty;
        }

        private static MailAddress ToMailAddress(InternetAddress address)
        {
            GroupAddress group = address as GroupAddress;
            IEnumerable<MailboxAddress> mailboxes = group != null ? group.Members.Mailboxes : new[] { (MailboxAddress)address };
            return new MailAddress(address.Name, mailboxes.Select(ToMailBox).ToList());
        }

        private static MailBox ToMailBox(MailboxAddress mailbox)
        {
            return new MailBox(mailbox.Name, mailbox.Address);
        }
    }
}
