using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// This interface is for when there are exit points configured in a server configuration
    /// file. The implementation will use these server configurations to run TARA specific code.
    /// </summary>
    public interface IExitPoints
    {
        /// <summary>
        /// These methods run the exit points set in the server configuration ExitPoints, and
        /// isLockedWorkgroup comes from SysconUtils.IsLockedWorkgroup-style checks.
        /// </summary>
        void RunGetDocumentExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO document, ReviewDTO review);
        void RunCloseoutReviewExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO[] documents);
        void RunAddParticipantExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject, DocumentDTO[] documents);
    }
}
