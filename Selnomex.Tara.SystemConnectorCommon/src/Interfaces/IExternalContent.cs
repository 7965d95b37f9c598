using System;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.SystemConnectorCommon.Interfaces
{
    /// <summary>
    /// Implemented by SystemConnector if it wants to be able to provide external content for a review.
    /// (This is LEGACY now that we have two more specific categories of content access: viewing and current version. 
    /// The two are often to be handled differently.)
    /// </summary>
    public interface IExternalContent
    {
        /// <summary>
        /// The argument order here is extref, then extsource, the reverse of CancelDocument and
        /// CanSysadminCancelDocument, so positional callers must not swap them.
        /// </summary>
        FileContentDTO GetContent(LoginContext loginContext, string extref, string extsource);

        /// <summary>
        /// Takes extsource before extref, unlike GetContent above.
        /// </summary>
        void CancelDocument(LoginContext loginContext, string extsource, string extref);

        /// <summary>
        /// Has no login context, so the answer cannot depend on the current user's session.
        /// </summary>
        bool CanSysadminCancelDocument(string extsource, string extref);

        String GetPopUpURL(LoginContext loginContext, string extsource);

        string GetDocTypeMapping(string extSource, string docType, string fileExtension);
    }

    /// <summary>
    /// A separate optional contract, so a connector can support annotations without content or
    /// check-in.
    /// </summary>
    public interface IExternalContentAnnotations
    {
        void AddAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid);

        void RemoveAnnotation(LoginContext loginContext, string extSource, string extRef, int documentid);
    }

    public interface IExternalContentCheckin
    {
        /// <summary>
        /// The document is identified both by extRef and by the Tara reviewid and documentid, so an
        /// implementation can map either side.
        /// </summary>
        string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode,
            FileContentDTO contents, string extraInfo, int reviewid, int documentid);

        bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef);

        CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource);

        string GetCheckinUrl(LoginContext loginContext, string extSource);
    }
}
