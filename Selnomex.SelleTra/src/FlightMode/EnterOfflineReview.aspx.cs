/*
 * Builds the offline review page from the request's review id, optional document id and
 * modification count. OfflineTabletReview supplies the instance id, two HTML renderings of the
 * document and the review details, and the ids are copied into hidden inputs for the page's client
 * side. The document-type label is then worked out in order: first from the participant's
 * permissions and the sub-review setting, then from the matching review-document link. Finally the
 * comment categories are bound, toolbar tooltips are set, and controls the user type may not use
 * are hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Participants;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.SelleTra.OfflineWeb.BusinessObjects;
using System.Text.RegularExpressions;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Authorization;

namespace Selnomex.SelleTra.FlightMode
{
    /// <summary>
    /// Page class whose work happens in PageLoadEvent; the protected control fields below are bound
    /// to the markup by name.
    /// </summary>
    public class EnterOfflineReview : TaraPage
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lblLoadingMessage;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnInstanceId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnReviewId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectId;

        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnDocumentId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnHighlightParagraphColor;

        /// <summary>
        /// These hidden message inputs are not assigned in this class, so whatever value they carry
        /// comes from the markup.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgBlankCategory;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCannotMakeBlankComment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnCannotMakeNoChangesForProposedChange;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgInvalidTextInput;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgParagraphId;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgGeneralComment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgCommentHeader;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgEnterAnOptionalComment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgEnterAnOptionalProposeChange;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgCategory;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgDelete;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgEdit;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgBy;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgOn;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgDeleteCommentConfirmation;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgLeaveReviewConfirmation;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgEditTextOfComment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgEditTextOfParagraph;

        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgParagraphText;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgNoParagraphTextAvailable;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgComment;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnMsgProposedChange;

        protected System.Web.UI.HtmlControls.HtmlGenericControl lblOpenToolbox;
        protected System.Web.UI.HtmlControls.HtmlButton btn_LeaveReview;
        protected System.Web.UI.HtmlControls.HtmlButton btn_GeneralComment;
        protected System.Web.UI.HtmlControls.HtmlButton btn_ReconReport;
        protected System.Web.UI.HtmlControls.HtmlButton btn_OfflineReport;
        protected System.Web.UI.HtmlControls.HtmlButton btn_Refresh;
        protected System.Web.UI.WebControls.Label lblDocumentType;
        protected System.Web.UI.WebControls.Literal litPageContent;
        protected System.Web.UI.WebControls.Literal litHtmlContent;
        protected System.Web.UI.WebControls.Literal litReviewDetailsContent;

        protected System.Web.UI.WebControls.Label lblComments;
        protected System.Web.UI.WebControls.Label lblCommentEmptyError;
        protected System.Web.UI.WebControls.Label lblProposedChangesNoChangesError;
        protected System.Web.UI.WebControls.Label lblNoPermissionMsg;
        protected System.Web.UI.WebControls.Label lblCategory;
        protected System.Web.UI.WebControls.DropDownList cbo_commentCategoryText;

        protected System.Web.UI.WebControls.LinkButton btnOk;
        protected System.Web.UI.WebControls.LinkButton btnClose;
        protected System.Web.UI.WebControls.LinkButton btnApply;

        protected System.Web.UI.WebControls.LinkButton btnOkEdit;
        protected System.Web.UI.WebControls.LinkButton btnCancelEdit;

        protected System.Web.UI.WebControls.Label lblMyCommentTitle;
        protected System.Web.UI.WebControls.Label lblOtherCommentTitle;

        protected System.Web.UI.WebControls.Label lblFinishReview;

        protected System.Web.UI.WebControls.Label lblUpdateYourParticipantStatus;
        protected System.Web.UI.WebControls.Label lblSelectAValueForStatus;
        protected System.Web.UI.WebControls.Label lblNotStarted;
        protected System.Web.UI.WebControls.Label lblInProgress;
        protected System.Web.UI.WebControls.Label lblCompleted;
        protected System.Web.UI.WebControls.Label lblOffline;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divSummaryComment;
        protected System.Web.UI.WebControls.Label lblEnterAnOptionalSummary;

        protected System.Web.UI.HtmlControls.HtmlGenericControl divWatchSetting;
        protected System.Web.UI.WebControls.Label lblSendMeAnEmail;
        protected System.Web.UI.WebControls.Label lblAnyParagraph;
        protected System.Web.UI.WebControls.Label lblParagraphsWhereICommented;
        protected System.Web.UI.WebControls.Label lblDontSendEmail;

        protected System.Web.UI.WebControls.LinkButton btnStatusOk;


        /// <summary>
        /// Request-derived state, filled at the start of PageLoadEvent and reused by the later
        /// steps of the same request.
        /// </summary>
        protected string _instanceId;
        protected int _reviewId;
        protected int _documentId;
        /// <summary>
        /// Holds -1 when the request has no modificationcount parameter; that value is passed
        /// through to GetHTML2Content.
        /// </summary>
        protected int _modificationCount;
        protected int _currentSubjectId;

        #region event handlers
        /// <summary>
        /// Overrides the base method so the response expires one second after the current UTC time.
        /// </summary>
        protected override void SetNoCacheHeaderIfAppropriate()
        {
            Response.Cache.SetExpires(System.DateTime.UtcNow.AddSeconds(1.0));
        }

        /// <summary>
        /// The business-service manager and login context are assigned first because the
        /// OfflineTabletReview constructor and every later lookup depend on them.
        /// </summary>
        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _bsMgr = BSManagerFactory.GetInstance();
            _loginContext = SessionUtils.GetLoginContext(HttpContext.Current.Session);
            OfflineTabletReview offlineTabletReview = new OfflineTabletReview(_bsMgr);
            _instanceId = offlineTabletReview.GetInstanceId();
            _currentSubjectId = _loginContext.SubjectId;
            // reviewid is mandatory: if it is missing or not a number, int.Parse throws and the
            // page fails. documentid and modificationcount go through ParseOptionalInt with 0 and
            // -1 as their second arguments.
            this._reviewId = int.Parse(Request["reviewid"]);
            this._documentId = Utils.ParseOptionalInt(Request["documentid"], 0);
            this._modificationCount = Utils.ParseOptionalInt(Request["modificationcount"], -1);

            // The hidden inputs carry the instance, subject, review and document ids, plus the
            // highlight colour, to the client side.
            hdnInstanceId.Value = this._instanceId;
            hdnSubjectId.Value = this._currentSubjectId.ToString();
            hdnReviewId.Value = this._reviewId.ToString();
            hdnDocumentId.Value = this._documentId.ToString();
            hdnHighlightParagraphColor.Value = this._bsMgr.HighlightColor_Normal;

            #region get the html content
            // get content for two windows
            // side A is used for displaying paragraphs with comment highlighting
            using (MemoryStream ms = new MemoryStream(offlineTabletReview.GetHTMLDisplayContent(_loginContext, _reviewId, _documentId)))
            {
                using (StreamReader sr = new StreamReader(ms))
                {
                    litPageContent.Text = sr.ReadToEnd();
                }
            }

            // side B is used for displaying whole document.
            using (MemoryStream ms = new MemoryStream(offlineTabletReview.GetHTML2Content(_loginContext, _reviewId, _documentId, this._modificationCount)))
            {
                using (StreamReader sr = new StreamReader(ms))
                {
                    string html = sr.ReadToEnd();
                    // Self-closing anchor tags are handled by HtmlUtils; self-closing divs are
                    // handled by the regex below, because the HTML is inserted into the page
                    // as-is.
                    html = HtmlUtils.FindAndFixSelfClosingATag(html);

                    // Fix the self-closing div tags issue if they still exist in the html.
                    const string re = "<div[^>]*\\/>";
                    // The pattern matches any div start tag that ends in "/>". For example, <div
                    // class="p"/> becomes <div></div>, and the replacement drops all of the tag's
                    // attributes.
                    Regex reg = new Regex(re);
                    if (reg.IsMatch(html))
                    {
                        html = reg.Replace(html, "<div></div>");
                    }

                    litHtmlContent.Text = html;
                }
            }
            // Unlike the two HTML calls, the details call also takes _appMgr and the instance id.
            this.litReviewDetailsContent.Text = offlineTabletReview.GetReviewDetails(_appMgr, _loginContext, _reviewId, _documentId, _instanceId);
            #endregion

            // The participant record for the logged-in subject supplies the Role that both
            // permission checks test.
            ParticipantDTO participantDTO = this._bsMgr.GetParticipant(this._loginContext, this._reviewId, this._loginContext.SubjectId, false);

            // With neither COMMENT nor CHANGE permission, the label reads as read-only. Otherwise
            // it can still become read-only through the sub-review rule in the else branch.
            if (!this._bsMgr.HasRequiredPermission(this._loginContext, "Review", participantDTO.Role, "COMMENT") && !this._bsMgr.HasRequiredPermission(this._loginContext, "Review", participantDTO.Role, "CHANGE"))
            {
                this.lblDocumentType.Text = GetLocalResourceObject("lblReadOnlyDocumentType").ToString();
            }
            else
            {
                ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, _reviewId);
                int subReviewCount = _bsMgr.GetParticipantsSubReviewCountByReviewId(_loginContext, _loginContext.SubjectId, reviewDTO.ObjectId, true);
                bool readOnlyInMasterReview = _bsMgr.IsPermittedByConfiguration(_loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.REVIEW, reviewDTO.ObjectId, "SubReviewOwnerReadOnlyInMasterReview");
                // All three conditions must hold. For example, with the setting on, 2 sub-reviews
                // and a subject that is not the review owner, the label reads as read-only; if
                // that subject is the owner, the label stays empty.
                if (readOnlyInMasterReview && subReviewCount != 0 && _loginContext.SubjectId != reviewDTO.OwnerId)
                    this.lblDocumentType.Text = GetLocalResourceObject("lblReadOnlyDocumentType").ToString();
            }

            // Only the first link whose ReviewId matches this review is used, because of the
            // break. If no link matches, both the title and the label keep their earlier values.
            ReviewDocumentDTO[] reviewDocuments = _bsMgr.ListReviewDocumentsForDocument(this._loginContext, this._documentId);
            foreach (ReviewDocumentDTO reviewDocument in reviewDocuments)
            {
                if (reviewDocument.ReviewId == this._reviewId)
                {
                    this.Title = string.Format("{0} - {1}", reviewDocument.ReviewDTO.Title, GetLocalResourceObject("FlightModeTitle").ToString());

                    // A reference-only document replaces the label outright, so any read-only text
                    // set above is overwritten.
                    if (reviewDocument.ReferenceOnly)
                    {
                        // show the document type as Reference Document
                        this.lblDocumentType.Text = this.GetLocalResourceObject("lblReferenceDocumentType").ToString();
                    }
                    else
                    {
                        DocumentDTO documentDTO = this._bsMgr.GetDocument(this._loginContext, this._documentId, this._reviewId);
                        if (documentDTO.DocumentType == "FB")
                        {
                            // When read-only text is already present, the result is "read-only;
                            // feedback". When the label is empty, the "{1}" format ignores
                            // argument 0 and shows only the feedback text.
                            this.lblDocumentType.Text = string.Format((this.lblDocumentType.Text.Length > 0 ? "{0}; {1}" : "{1}"), this.lblDocumentType.Text, this.GetLocalResourceObject("lblFeedbackDocumentType").ToString());
                        }
                    }
                    break;
                }
            }

            // When the review's MandatoryCategorization setting is on, a "<Blank>" entry is
            // appended, but only if HasBlankCategory finds none in the list already.
            List<string> ListCategoryItem = _bsMgr.GetCommentCategory(_loginContext, this._reviewId).ToList();
            ConfigDTO mandatoryCate = _bsMgr.GetConfiguration(_loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType.REVIEW, this._reviewId, "MandatoryCategorization");
            if (mandatoryCate != null && mandatoryCate.IsIntParam1True)
            {
                if (!SharedUtils.HasBlankCategory(ListCategoryItem)) ListCategoryItem.Add("<Blank>");
            }

            cbo_commentCategoryText.DataSource = ListCategoryItem;
            cbo_commentCategoryText.DataBind();

            // Tooltips come from the page's local resources; ToString would throw if a resource
            // key were missing.
            lblOpenToolbox.Attributes.Add("title", GetLocalResourceObject("chkOpenToolbox.Text").ToString());
            btn_GeneralComment.Attributes.Add("title", GetLocalResourceObject("btn_GeneralComment.Title").ToString());
            btn_LeaveReview.Attributes.Add("title", GetLocalResourceObject("btn_LeaveReview.Title").ToString());
            btn_ReconReport.Attributes.Add("title", GetLocalResourceObject("btn_ReconReport.Title").ToString());
            btn_Refresh.Attributes.Add("title", GetLocalResourceObject("btn_Refresh.Title").ToString());
            btn_OfflineReport.Attributes.Add("title", GetLocalResourceObject("btn_OfflineReport.Title").ToString());

            // Each runtime permission flag that is false hides its control. A control with Visible
            // set to false is not rendered at all.
            UserTypeRuntimePermissionDTO userTypeRuntimePermissionDTO = this._loginContext.UserTypeRuntimePermission;

            if (!userTypeRuntimePermissionDTO.RT_GENERAL_COMMENT) btn_GeneralComment.Visible = false;
            if (!userTypeRuntimePermissionDTO.GL_RECON_REPORT) btn_ReconReport.Visible = false;
            if (!userTypeRuntimePermissionDTO.CP_SUMMARY_COMMENT) divSummaryComment.Visible = false;
            if (!userTypeRuntimePermissionDTO.CP_WATCH) divWatchSetting.Visible = false;
            
        }
        #endregion
    }
}
