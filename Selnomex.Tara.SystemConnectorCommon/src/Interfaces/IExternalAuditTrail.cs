using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Used for being able to override the audit trail produced by Trinity
    /// (as opposed to just being able to change the way the audit trail is rendered).
    /// </summary>
    public interface IExternalAuditTrail
    {
        /// <summary>
        /// Returns list of external meanings available to assign to the review.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="extSource"></param>
        /// <param name="isAuthor">Is this for the author class audit trail actions?</param>
        /// <param name="isSystemCaller">Indicates whether this is called over classic system call.</param>
        /// <returns></returns>
        string[] ListMeanings(LoginContext loginContext, string extSource, bool isAuthor, bool isSystemCaller);

        /// <summary>
        /// Returns the audit trail object mode for the given external source.
        /// </summary>
        /// <param name="extSource"></param>
        /// <returns></returns>
        AuditTrailObjectMode GetAuditTrailObjectMode(string extSource);

        /// <summary>
        /// Returns audit trail actions to add to the review.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="extSource"></param>
        /// <param name="review"></param>
        /// <param name="participants"></param>
        /// <param name="meanings"></param>
        /// <param name="document"></param>
        /// <param name="isSystemCaller">Indicates whether this is called over classic system call.</param>
        /// <returns></returns>
        SettingsDTO[] CreateAuditEntriesForDocument(LoginContext loginContext, string extSource, ReviewDTO review, ParticipantDTO[] participants, SettingsDTO[] meanings, DocumentDTO document, bool isSystemCaller);
    }
}
