using Selnomex.Tara.BSInterface;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Represents an interface to indicate to TARA that it should not send emails for a particular review/recipient.
    /// Initially implemented to cancel reminder emails, but couls be expanded to features such as leaders received and review prepared emails. 
    /// </summary>
    public interface IDisableEmails
    {
        /// <summary>
        /// A true result means the email of the given category and type should not be sent to this
        /// recipient.
        /// </summary>
        bool GetDisableReviewEmailForRecipient(LoginContext loginContext, string extsource, int reviewId, int recipientId, string emailCateory, string emailType);
    }
}
