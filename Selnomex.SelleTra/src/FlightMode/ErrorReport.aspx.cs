/*
 * Code-behind for the offline error report page: on each load it builds an OfflineTabletReview
 * from the base page's manager, asks it for an instance id, and writes that id plus the logged-in
 * subject's id and full name into three hidden inputs for the page's scripts. The other hidden
 * inputs and labels are declared for the markup but get no values here. Responses may be cached
 * for one second instead of receiving a no-cache header.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.SelleTra.OfflineWeb.BusinessObjects;


namespace Selnomex.SelleTra.FlightMode
{
    /// <summary>
    /// Gives the offline error report's scripts the instance id and the logged-in subject's id and
    /// name.
    /// </summary>
    public class ErrorReport : TaraPage
    {
        /// <summary>
        /// Set on every load from GetInstanceId and then copied into hdnInstanceId, so the field
        /// and the hidden input hold the same string.
        /// </summary>
        protected string _instanceId;
        /// <summary>
        /// Recreated on each PageLoadEvent, because ASP.NET builds a new page object for every
        /// request, so nothing in it carries over between requests.
        /// </summary>
        OfflineTabletReview _OTR;

        /// <summary>
        /// These protected fields are bound by ASP.NET to the markup controls whose ids match their
        /// names; a field with no matching control stays null.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnInstanceId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnClearCache;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnErrorReportForReview;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnErrorReportForDocument;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnGeneralComment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnProposedChangeBy;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentBy;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnOnDate;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCategory;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentStatus;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentText;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnOriginalText;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnParagraph;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnEnter;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnReviewTitle;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnDocumentName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCurrentlyNotOnline;
        protected System.Web.UI.WebControls.Label lblClearAllCache;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label lblNoError;
        protected System.Web.UI.WebControls.Literal lit_h1_Download;
        protected System.Web.UI.WebControls.Label headerDownloadInstruction;
        protected System.Web.UI.WebControls.Label lblDownloadInstruction;
        protected System.Web.UI.WebControls.Literal lit_h1_Upload;
        protected System.Web.UI.WebControls.Label lblInstruction;

        /// <summary>
        /// Allows a one-second cache lifetime instead of a no-cache header, as on the review page.
        /// </summary>
        protected override void SetNoCacheHeaderIfAppropriate()
        {
            // The expiry is taken from UtcNow when the response is built, so a cached copy is
            // reused for at most about one second; the base behaviour is not called, so this
            // replaces it.
            Response.Cache.SetExpires(System.DateTime.UtcNow.AddSeconds(1.0));
        }

        /// <summary>
        /// Assumes the base class has already set _bsMgr and _loginContext, because this page uses
        /// them without assigning them. A null SubjectDTO or FullName throws here.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Depends on _bsMgr, so it must run after the base class has set up the manager.
            _OTR = new OfflineTabletReview(this._bsMgr);
            _instanceId = _OTR.GetInstanceId();
            hdnInstanceId.Value = _instanceId;
            // Hidden input values are strings, so the id is converted with ToString.
            hdnSubjectId.Value = this._loginContext.SubjectId.ToString();
            hdnSubjectName.Value = this._loginContext.SubjectDTO.FullName.ToString();


        }
    }
}
