/*
 * Builds the offline review page for one review and document from the request's reviewid,
 * documentid and modificationcount. PageLoadEvent loads the display HTML, the document HTML and
 * the review details from OfflineTabletReview, and copies ids into hidden fields. It derives the
 * document-type label from the user's role permissions, sub-review configuration and the
 * review-document link. It then fills the comment category list and hides buttons and sections the
 * user's runtime permissions do not allow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Selnomex.SelleTra.OfflineWeb.BusinessObjects;
using log4net;
using log4net.Core;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.Configs;
using System.Text.RegularExpressions;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraWeb;
namespace Selnomex.SelleTra.OfflineWeb
{
    public class EnterOfflineReview : TaraPage
    {
        /// <summary>
        /// Values parsed from the request and the login, kept for the page and echoed into the
        /// hidden fields below.
        /// </summary>
        protected string _instanceId;
        protected int _reviewId;
        protected int _documentId;
        protected int _modificationCount;
        protected int _currentSubjectId;

        /// <summary>
        /// Controls bound from the page markup; the hidden inputs carry ids and localized messages
        /// to the rendered page.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lblWorking;
        protected HtmlInputHidden hdnInstanceId;
        protected HtmlInputHidden hdnReviewId;
        protected HtmlInputHidden hdnSubjectId;
        protected HtmlInputHidden hdnDocumentId;
        protected HtmlInputHidden hdnHighlightParagraphColor;
        protected HtmlInputHidden hdnMsgBlankCategory;
        protected HtmlInputHidden hdnCannotMakeBlankComment;
        protected HtmlInputHidden hdnCannotMakeNoChangesForProposedChange;
        protected HtmlInputHidden hdnMsgInvalidTextInput;
        protected HtmlInputHidden hdnMsgParagraphId;
        protected HtmlInputHidden hdnMsgGeneralComment;
        protected HtmlInputHidden hdnMsgCommentHeader;
        protected HtmlInputHidden hdnMsgEnterAnOptionalComment;
        protected HtmlInputHidden hdnMsgEnterAnOptionalProposeChange;
        protected HtmlInputHidden hdnMsgCategory;
        protected HtmlInputHidden hdnMsgDelete;
        protected HtmlInputHidden hdnMsgEdit;
        protected HtmlInputHidden hdnMsgBy;
        protected HtmlInputHidden hdnMsgOn;
        protected HtmlInputHidden hdnMsgDeleteCommentConfirmation;
        protected HtmlInputHidden hdnMsgLeaveReviewConfirmation;
        protected HtmlInputHidden hdnMsgEditTextOfComment;
        protected HtmlInputHidden hdnMsgEditTextOfParagraph;
        protected HtmlInputHidden hdnMsgParagraphText;
        protected HtmlInputHidden hdnMsgNoParagraphTextAvailable;
        protected HtmlInputHidden hdnMsgComment;
        protected HtmlInputHidden hdnMsgProposedChange;
        protected HtmlGenericControl lblOpenToolbox;
        protected HtmlButton btn_LeaveReview;
        protected HtmlButton btn_GeneralComment;
        protected HtmlButton btn_ReconReport;
        protected HtmlButton btn_OfflineReport;
        protected HtmlButton btn_Refresh;
        protected Label lblDocumentType;
        protected Literal litPageContent;
        protected Literal litHtmlContent;
        protected Literal litReviewDetailsContent;
        protected Label lblComments;
        protected Label lblCommentEmptyError;
        protected Label lblProposedChangesNoChangesError;
        protected Label lblNoPermissionMsg;
        protected Label lblCategory;
        protected DropDownList cbo_commentCategoryText;
        protected LinkButton btnOk;
        protected LinkButton btnClose;
        protected LinkButton btnApply;
        protected LinkButton btnOkEdit;
        protected LinkButton btnCancelEdit;
        protected Label lblMyCommentTitle;
        protected Label lblOtherCommentTitle;
        protected Label lblFinishReview;
        protected Label lblUpdateYourParticipantStatus;
        protected Label lblSelectAValueForStatus;
        protected Label lblNotStarted;
        protected Label lblInProgress;
        protected Label lblCompleted;
        protected Label lblOffline;
        protected HtmlGenericControl divSummaryComment;
        protected Label lblEnterAnOptionalSummary;
        protected HtmlGenericControl divWatchSetting;
        protected Label lblSendMeAnEmail;
        protected Label lblAnyParagraph;
        protected Label lblParagraphsWhereICommented;
        protected Label lblDontSendEmail;
        protected LinkButton btnStatusOk;

        /// <summary>
        /// Marks the response as expiring one second after it is produced.
        /// </summary>
        protected override void SetNoCacheHeaderIfAppropriate()
        {
            Response.Cache.SetExpires(DateTime.UtcNow.AddSeconds(1));
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            // Both inherited fields are set here, from the factory and the session, so everything
            // below needs a login in the session; a null login context fails on the SubjectId
            // read.
            _bsMgr = BSManagerFactory.GetInstance();
            _loginContext = SessionUtils.GetLoginContext(HttpContext.Current.Session);
            // One OfflineTabletReview supplies the instance id and all three content blocks for
            // this request.
            OfflineTabletReview OTR = new OfflineTabletReview(_bsMgr);
            _instanceId = OTR.GetInstanceId();
            _currentSubjectId = _loginContext.SubjectId;
            // reviewid is required: Int32.Parse throws when it is missing or not a number, while
            // documentid and modificationcount are passed 0 and -1 as fallbacks.
            _reviewId = Int32.Parse(Request["reviewid"]);
            _documentId = Utils.ParseOptionalInt(Request["documentid"], 0);
            _modificationCount = Utils.ParseOptionalInt(Request["modificationcount"], -1);
            // Hidden inputs hand the ids and the normal highlight colour to the rendered page.
            hdnInstanceId.Value = _instanceId;
            hdnSubjectId.Value = _currentSubjectId.ToString();
            hdnReviewId.Value = _reviewId.ToString();
            hdnDocumentId.Value = _documentId.ToString();
            hdnHighlightParagraphColor.Value = _bsMgr.HighlightColor_Normal;
            // The returned bytes are decoded by StreamReader, which honours a byte-order mark and
            // otherwise reads them as UTF-8.
            using (MemoryStream ms = new MemoryStream(OTR.GetHTMLDisplayContent(_loginContext, _reviewId, _documentId)))
            using (StreamReader sr = new StreamReader(ms))
                litPageContent.Text = sr.ReadToEnd();

            using (MemoryStream ms = new MemoryStream(OTR.GetHTML2Content(_loginContext, _reviewId, _documentId, _modificationCount)))
            using (StreamReader sr = new StreamReader(ms))
            {
                string htmlContent = sr.ReadToEnd();
                htmlContent = HtmlUtils.FindAndFixSelfClosingATag(htmlContent);
                // Matches a self-closing div tag, which HTML parsing treats as an opening tag
                // only; for example <div id="a"/> becomes <div></div>, which drops the tag's
                // attributes.
                string pattern = "<div[^>]*\\/>";
                Regex regex = new Regex(pattern);
                if (regex.IsMatch(htmlContent))
                {
                    htmlContent = regex.Replace(htmlContent, "<div></div>");
                }
                litHtmlContent.Text = htmlContent;
            }

            litReviewDetailsContent.Text = OTR.GetReviewDetails(_appMgr, _loginContext, _reviewId, _documentId, _instanceId);
            // The participant's role in this review decides below whether the document is shown as
            // read-only.
            ParticipantDTO dto = _bsMgr.GetParticipant(_loginContext, _reviewId, _loginContext.SubjectId, false);

            // A role with neither COMMENT nor CHANGE permission makes the document read-only.
            if (!_bsMgr.HasRequiredPermission(_loginContext, "Review", dto.Role, "COMMENT") && !_bsMgr.HasRequiredPermission(_loginContext, "Review", dto.Role, "CHANGE"))
                lblDocumentType.Text = GetLocalResourceObject("lblReadOnlyDocumentType").ToString();
            else
            {
                // Even with permission, the document is read-only when three things hold:
                // SubReviewOwnerReadOnlyInMasterReview is enabled for the review, the user's
                // sub-review count for it is nonzero, and the user is not the review's owner.
                ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
                int numSubReviews = _bsMgr.GetParticipantsSubReviewCountByReviewId(_loginContext, _loginContext.SubjectId, reviewDTO.ObjectId, true);
                Boolean subReviewOwnerReadOnly = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, reviewDTO.ObjectId, "SubReviewOwnerReadOnlyInMasterReview");
                if (subReviewOwnerReadOnly && numSubReviews != 0 && _loginContext.SubjectId != reviewDTO.OwnerId)
                    lblDocumentType.Text = GetLocalResourceObject("lblReadOnlyDocumentType").ToString();

            }

            // Only the first link for the current review is used: it sets the page title and may
            // replace or extend the label; links to other reviews are skipped.
            foreach (ReviewDocumentDTO rd in _bsMgr.ListReviewDocumentsForDocument(_loginContext, _documentId))
            {
                if (rd.ReviewId == _reviewId)
                {
                    // Joins the review title and the localized FlightModeTitle text, e.g. "Spec
                    // review - <flight mode title>".
                    Title = string.Format("{0} - {1}", rd.ReviewDTO.Title, GetLocalResourceObject("FlightModeTitle").ToString());
                    // Reference documents get the reference label in place of any read-only text
                    // set above.
                    if (rd.ReferenceOnly)
                        lblDocumentType.Text = GetLocalResourceObject("lblReferenceDocumentType").ToString();
                    else
                    {
                        //Feedback lookup
                        DocumentDTO docDTO = _bsMgr.GetDocument(_loginContext, _documentId, _reviewId);
                        if (docDTO.DocumentType == "FB")
                        {
                            // Appends to any existing label. With a read-only label already set,
                            // the format is "{0}; {1}", giving "<read-only>; <feedback>"; with an
                            // empty label, "{1}" uses only the feedback text.
                            lblDocumentType.Text = string.Format(lblDocumentType.Text.Length > 0 ? "{0}; {1}" : "{1}", lblDocumentType.Text, GetLocalResourceObject("lblFeedbackDocumentType").ToString());
                        }
                    }
                    break;
                }
            }

            // When the review's MandatoryCategorization config has IsIntParam1True and SharedUtils
            // finds no blank category, a "<Blank>" entry is added so the list offers one.
            List<String> reviewCategories = _bsMgr.GetCommentCategory(_loginContext, _reviewId).ToList<String>();
            ConfigDTO mandatoryCat = _bsMgr.GetConfiguration(_loginContext, ObjectType.REVIEW, _reviewId, "MandatoryCategorization");
            if (mandatoryCat != null && mandatoryCat.IsIntParam1True && !SharedUtils.HasBlankCategory(reviewCategories))
            {
                reviewCategories.Add("<Blank>");
            }
            cbo_commentCategoryText.DataSource = reviewCategories;
            cbo_commentCategoryText.DataBind();

            // Tooltips come from the page's local resource keys named here.
            lblOpenToolbox.Attributes.Add("title", GetLocalResourceObject("chkOpenToolbox.Text").ToString());
            btn_GeneralComment.Attributes.Add("title", GetLocalResourceObject("btn_GeneralComment.Title").ToString());
            btn_LeaveReview.Attributes.Add("title", GetLocalResourceObject("btn_LeaveReview.Title").ToString());
            btn_ReconReport.Attributes.Add("title", GetLocalResourceObject("btn_ReconReport.Title").ToString());
            btn_Refresh.Attributes.Add("title", GetLocalResourceObject("btn_Refresh.Title").ToString());
            btn_OfflineReport.Attributes.Add("title", GetLocalResourceObject("btn_OfflineReport.Title").ToString());
            // Runtime permissions only hide controls here; each unset flag keeps its button or
            // section out of the rendered page.
            UserTypeRuntimePermissionDTO perms = _loginContext.UserTypeRuntimePermission;
            if (!perms.RT_GENERAL_COMMENT) btn_GeneralComment.Visible = false;
            if (!perms.GL_RECON_REPORT) btn_ReconReport.Visible = false;
            if (!perms.CP_SUMMARY_COMMENT) divSummaryComment.Visible = false;
            if (!perms.CP_WATCH) divWatchSetting.Visible = false;
        }
    }
}
