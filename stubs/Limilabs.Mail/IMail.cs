// Stand-in for Limilabs' Mail.dll (no registry serves it): the e-mail that DocumentImporter reads.
using System;
using System.Collections.Generic;
using Limilabs.Mail.Headers;

namespace Limilabs.Mail
{
    /// <summary>
    /// A parsed e-mail message.
    /// </summary>
    public interface IMail
    {
        /// <summary>
        /// The sender of the message (Sender header), null if it has none.
        /// </summary>
        MailBox Sender { get; }

        /// <summary>
        /// The authors of the message (From header).
        /// </summary>
        IList<MailBox> From { get; }

        /// <summary>
        /// The subject of the message.
        /// </summary>
        string Subject { get; }

        /// <summary>
        /// The date of the message, null if it has none.
        /// </summary>
        DateTime? Date { get; }

        /// <summary>
        /// The recipients of the message.
        /// </summary>
        IList<MailAddress> To { get; }

        /// <summary>
        /// Returns the plain text body of the message.
        /// </summary>
        string GetBodyAsText();
    }
}
