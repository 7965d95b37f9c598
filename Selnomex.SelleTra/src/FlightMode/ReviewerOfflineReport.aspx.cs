/*
 * Prepares the reviewer's offline report page. When the query string contains a ReviewId,
 * PageLoadEvent copies the instance id, subject id, review id and the subject's full name into
 * hidden inputs. The other hidden label inputs are not assigned here, so their values come from
 * the markup. Without a ReviewId, none of the hidden inputs are set.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Subjects;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.SelleTra.OfflineWeb.BusinessObjects;

namespace Selnomex.SelleTra.FlightMode
{
    public class ReviewerOfflineReport : TaraPage
    {
        protected string _instanceId;
        /// <summary>
        /// Created only inside the ReviewId branch of PageLoadEvent, so it stays null when the
        /// query string has no ReviewId.
        /// </summary>
        OfflineTabletReview _OTR;

        protected System.Web.UI.HtmlControls.HtmlTitle title;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnInstanceId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnReviewId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCompleted;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnInProgress;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnNotStarted;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnOffline;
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
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnNoCommentToShow;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnOfflineReportForReview;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnReportGeneratedOn;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSummary;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnStatus;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnComments;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnType;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnBullet;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnProposedChange;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnComment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnRating;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnAccepted;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnClosed;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnOpen;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnWithdrawn;
        protected System.Web.UI.WebControls.LinkButton btnClose;

        /// <summary>
        /// Sets the same one-second UTC expiry as the offline review page.
        /// </summary>
        protected override void SetNoCacheHeaderIfAppropriate()
        {
            Response.Cache.SetExpires(System.DateTime.UtcNow.AddSeconds(1.0));
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // ASP.NET query-string lookups ignore case, so "ReviewId" here and "reviewId" below
            // refer to the same parameter. The value is passed to the hidden input as text,
            // without being parsed.
            if (Request.QueryString["ReviewId"] != null)
            {
                _OTR = new OfflineTabletReview(this._bsMgr);
                _instanceId = _OTR.GetInstanceId();
                hdnInstanceId.Value = _instanceId;
                hdnSubjectId.Value = this._loginContext.SubjectId.ToString();
                hdnReviewId.Value = Request.QueryString["reviewId"].ToString();
                // The name comes from the SubjectDTO held in the login context and is placed
                // beside the subject id in the hidden inputs.
                hdnSubjectName.Value = this._loginContext.SubjectDTO.FullName.ToString();
            }
        }
    }
}
