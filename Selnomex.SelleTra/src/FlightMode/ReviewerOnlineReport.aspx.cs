/*
 * Builds a printable reconcile report of one review for the signed-in user, who must hold the
 * DOREVIEW participant right. PageLoadEvent reads the review id, checks that right and sets up the
 * comment selection. It then calls DisplayReviewDetails, which loads ReviewDto, binds the
 * participant summary and fills the documents area. After that it fills the header labels and the
 * metrics, and records watch and activity state when the user is a participant. The review flow's
 * report settings pick one of two document views. One is the rep_Documents repeater, whose
 * ItemDataBound fetches each document's reconcile report using CommentSelectionControl. The other
 * is a plain list of file names.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.Documents;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.TaraWeb.CommonControls;
using Selnomex.Tara.Shared;

using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Shared;
using Selnomex.Tara.TaraWeb.ReviewMVC.Models;

namespace Selnomex.SelleTra.FlightMode
{
    public partial class ReviewerOnlineReport : Tara.TaraWeb.Code.TaraPage
    {
        protected System.Web.UI.WebControls.Repeater RptDocuments;
        protected Tara.TaraWeb.CommonControls.ParticipantSummaryCtrl CtlParticipantSummary;
        /// <summary>
        /// Comes from the reviewId query value, with 0 used when it is missing or cannot be parsed.
        /// </summary>
        protected int ReviewId;
        protected string ReviewTitle;
        /// <summary>
        /// Object id of the current user's participant record, or 0 when the user is not a
        /// participant of this review.
        /// </summary>
        protected int ParticipantId;
        /// <summary>
        /// Assigned by DisplayReviewDetails; PageLoadEvent reads it only after that call.
        /// </summary>
        protected ReviewDTO ReviewDto;
        protected string ReloadAction;
        protected CommentSelector.CommentSelection CommentSelectionControl;
        protected string CommentSelection;
        protected string ReportType;
        /// <summary>
        /// Stays 0, and ReviewTypeName stays null, unless the review has a type id whose name
        /// lookup returns a non-empty string.
        /// </summary>
        protected int ReviewTypeId;
        protected string ReviewTypeName;
        /// <summary>
        /// Raw status code copied from ReviewDto, not the display text shown in lbl_Status.
        /// </summary>
        protected string ReviewStatus;
        protected List<Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels.ParticipantModel> ParticipantModels;

        protected override void SetNoCacheHeaderIfAppropriate()
        {
            // Lets the response be cached for only one second after it is generated.
            Response.Cache.SetExpires(DateTime.UtcNow.AddSeconds(1));
        }

        private void Page_PreRender(object sender, EventArgs e)
        {
        }

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            ReviewId = Utils.ParseOptionalInt(Request["reviewId"], 0);

            // The check runs before anything is loaded, so a user without the right gets the
            // exception and no review data. The detail message gets the subject id and review id
            // as format arguments 0 and 1.
            if (!_bsMgr.HasParticipantRight(_loginContext, ReviewId, _loginContext.SubjectId, 0, "DOREVIEW"))
            {
                throw new TaraUserException(TaraUserExceptionCode.NotPermitted,
                    GetLocalResourceObject("ExMsg1").ToString(),
                    string.Format(GetLocalResourceObject("ExMsg2").ToString(), _loginContext.SubjectId, ReviewId));
            }

            CommentSelection = "ReconcileReport";

            // Must be set before DisplayReviewDetails, because that call binds rep_Documents, and
            // each ItemDataBound reads this selection.
            CommentSelectionControl =
                CommentSelector.MakeDefaultCommentSelection(Session, "ReconcileReport", "", true,
                    CommentSelector.GetDefaultCommentSelection(_bsMgr, _loginContext));

            // Assigns ReviewDto, which the next lines read.
            DisplayReviewDetails();

            ReviewTitle = ReviewDto.Title;
            lbl_ReviewTitle.Text = HttpUtility.HtmlEncode(ReviewDto.Title);
            lbl_ReviewId.Text = ReviewId.ToString();
            lbl_SubjectFullName.Text = HttpUtility.HtmlEncode(_loginContext.SubjectDTO.FullName);
            // Uses the server's local current time, formatted for the user's display settings.
            lbl_ReportDate.Text = _appMgr.FormatDateForDisplay(_loginContext, DateTime.Now, true);

            DisplayReviewMetricsDetails();


            // When the user has no participant record, no watch status or activity is written.
            ParticipantDTO participant = _bsMgr.GetParticipant(_loginContext, ReviewId, _loginContext.SubjectId, false);

            if (participant != null)
            {
                ParticipantId = participant.ObjectId;
                // The watch status and activity values are passed as given; the activity is
                // stamped with local server time.
                WebUtils.SetWatchStatus(_bsMgr, _loginContext, participant.ObjectId, 1);
                _bsMgr.UpdateReviewActivity(_loginContext, participant.ObjectId, 2, DateTime.Now);
            }
            else
            {
                ParticipantId = 0;
            }
        }

        private void DisplayReviewDetails()
        {
            // The total review time row is hidden unless the review's configuration permits
            // ReviewTime.
            bool isReviewTimePermitted = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId,
                    "ReviewTime");
            tr_TotalReviewTime.Visible = isReviewTimePermitted;

            ReviewDto = _bsMgr.GetReview(_loginContext, ReviewId);

            lbl_Title.Text = HttpUtility.HtmlEncode(ReviewDto.Title);
            lbl_Description.Text = HttpUtility.HtmlEncode(ReviewDto.Description);
            // Start date is left blank for statuses N, H and S. Close date appears only for C and
            // T, and completed date only for T.
            lbl_StartDate.Text = ReviewDto.Status == "N" || ReviewDto.Status == "H" || ReviewDto.Status == "S" ? "" : _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.StartDate, true);
            lbl_EndDate.Text = _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.EndDate, true);
            lbl_ClosedOutDate.Text = ReviewDto.Status == "C" || ReviewDto.Status == "T" ? _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.CloseDate, true) : "";
            lbl_CompletedDate.Text = ReviewDto.Status == "T" ? _appMgr.FormatDateForDisplay(_loginContext, ReviewDto.CompleteDate, true) : "";

            ReviewStatus = ReviewDto.Status;
            // Turns the status code into its description from the review ("R") status code table.
            lbl_Status.Text = _appMgr.StatusCodes.GetStatusCodeDesc("R", ReviewDto.Status);

            if (ReviewDto != null && ReviewDto.ReviewTypeId != 0)
            {
                string reviewTypeName = _bsMgr.GetReviewTypeName(_loginContext, ReviewDto.ReviewTypeId);

                if (!string.IsNullOrEmpty(reviewTypeName))
                {
                    ReviewTypeId = ReviewDto.ReviewTypeId;
                    ReviewTypeName = reviewTypeName;
                }
            }

            var participants = _bsMgr.ListParticipants(_loginContext, ReviewId, true);
            var assignedColors = _bsMgr.FillParticipantsColor(ReviewId);
            // Combines the participant list with the colours assigned per participant for this
            // review.
            ParticipantModels = Shared.CreateParticipantModels(_appMgr, participants.ToList(),
                assignedColors, null, null);

            // Comment counts are grouped per subject and count head comments only for this review;
            // the participant summary receives them as commentStats.
            CommentStatsParamsDTO commentStatsParams = new CommentStatsParamsDTO();
            commentStatsParams.GroupBySubjectId = true;
            commentStatsParams.ListCommentParamsDTO = new ListCommentParamsDTO();
            commentStatsParams.ListCommentParamsDTO.ReviewId = ReviewId;
            commentStatsParams.ListCommentParamsDTO.HeadCommentsOnly = true;

            var commentStats = _bsMgr.GetCommentStats(_loginContext, commentStatsParams);
            var participant = _bsMgr.GetParticipant(_loginContext, ReviewId, _loginContext.SubjectId, false);

            // The review's flow settings decide whether comment information and the legend show,
            // and which document view is used.
            var reviewFlow = AppManager.GetReviewFlow(ReviewDto.ReviewFlow);

            // Display Participant Summary
            CtlParticipantSummary.ShowCommentColumn = reviewFlow.ReconReport.ShowCommentsInfo;
            CtlParticipantSummary.PrintableMode = true;
            CtlParticipantSummary.ShowSubteamNames = Utils.ShowSubteamNames(_bsMgr, _loginContext, ReviewDto, participant);
            CtlParticipantSummary.BindData(participants, commentStats, ReviewDto);
            lit_TotalReviewTime.Text = CtlParticipantSummary.TotalReviewTime + GetLocalResourceObject("Minute").ToString();

            DisplayLegend(reviewFlow.ReconReport.ShowCommentsInfo);

            // Detail binds the repeater and hides the file name list; List shows only the file
            // names. Any other panel type throws ArgumentOutOfRangeException and the page fails.
            switch (reviewFlow.ReconReport.DisplayReviewDocuments)
            {
            case Tara.TaraWeb.Code.ReviewFlow.ReviewDocumentsPanelType.Detail:
                {
                    DisplayReviewDocumentsDetails(true);
                    DisplayReviewDocumentsAsList(false);
                    break;
                }
            case Tara.TaraWeb.Code.ReviewFlow.ReviewDocumentsPanelType.List:
                {
                    DisplayReviewDocumentsDetails(false);
                    DisplayReviewDocumentsAsList(true);
                    break;
                }
            default:
                throw new ArgumentOutOfRangeException();
            }
        }

        private void DisplayReviewMetricsDetails()
        {
            var reviewMetricsValueDtos = _bsMgr.ListReviewMetricsValues(_loginContext, ReviewId);

            // With no metric values, nothing is bound and pnl_ReviewMetrics keeps the visibility
            // it already had.
            if (!reviewMetricsValueDtos.Any())
            {
                return;
            }

            rep_ReviewMetrics.DataSource = reviewMetricsValueDtos;
            rep_ReviewMetrics.DataBind();
            pnl_ReviewMetrics.Visible = true;
        }

        private void DisplayLegend(bool visible)
        {
            paraType.Visible = visible;
            paraStatus.Visible = visible;
        }

        /// <summary>
        /// Passing false does nothing at all; the repeater is neither cleared nor hidden.
        /// </summary>
        private void DisplayReviewDocumentsDetails(bool visible)
        {
            if (!visible)
            {
                return;
            }

            // The same permission decides whether failed conversions are loaded and whether the
            // list is narrowed to convert statuses C and F.
            bool isReviewFailedDocumentPermitted = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW,
                ReviewId, "ReviewFailedDocument");

            bool loadFailedConversionDocument = isReviewFailedDocumentPermitted;

            ReviewDocumentDTO[] reviewDocumentDtos = _bsMgr.ListReviewDocuments(_loginContext, ReviewId, true, loadFailedConversionDocument);

            ArrayList reviewedDocumentDtos = new ArrayList();

            // Only documents whose format name matches a Word-supported format are kept, so other
            // formats never reach the repeater.
            foreach (var reviewDocument in reviewDocumentDtos)
            {
                bool isWordSupportedFormat = _appMgr.FileFormatList.MsWordSupportedFormats
                    .Any(fileFormat => fileFormat.FormatName == reviewDocument.DocumentDTO.FormatName);

                if (isWordSupportedFormat)
                {
                    reviewedDocumentDtos.Add(reviewDocument);
                }
            }

            // With permission, a Word-format document keeps its place only if its convert status
            // is C or F. Any other status drops it even though it was loaded.
            if (isReviewFailedDocumentPermitted)
            {
                ArrayList docs = new ArrayList();

                foreach (ReviewDocumentDTO reviewDocument in reviewedDocumentDtos.Cast<ReviewDocumentDTO>().Where(
                    reviewDocument => reviewDocument.DocumentDTO.ConvertStatus.Equals("C") ||
                                      reviewDocument.DocumentDTO.ConvertStatus.Equals("F")))
                {
                    docs.Add(reviewDocument);
                }

                // Items are wrapped as ReviewDocumentDTOWrapper because
                // rep_Documents_ItemDataBound casts each DataItem to that type.
                rep_Documents.DataSource = MakeWrapperDataSource(docs, typeof(ReviewDocumentDTOWrapper));
            }
            else
            {
                rep_Documents.DataSource = MakeWrapperDataSource(reviewedDocumentDtos, typeof(ReviewDocumentDTOWrapper));
            }

            // Binding fires rep_Documents_ItemDataBound once per document, and each call fetches
            // that document's report.
            rep_Documents.DataBind();
        }

        private void DisplayReviewDocumentsAsList(bool visible)
        {
            // Hiding the list container comes before the early return, so passing false clears the
            // list view.
            divDocuments.Visible = visible;

            if (!visible)
            {
                return;
            }

            var isReviewFailedDocumentPermitted = _bsMgr.IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW,
                ReviewId, "ReviewFailedDocument");

            bool loadFailedConversionDocument = isReviewFailedDocumentPermitted;

            ReviewDocumentDTO[] reviewDocumentDtos = _bsMgr.ListReviewDocuments(_loginContext,
                this.ReviewId, true, loadFailedConversionDocument);

            // Unlike the detail view, this list applies no format or convert-status filter and
            // shows every returned document's file name.
            foreach (var listItem in reviewDocumentDtos.Select(reviewDocument => new HtmlGenericControl("li") { InnerText = reviewDocument.DocumentDTO.FileName }))
            {
                documentList.Controls.Add(listItem);
            }
        }

        protected string GetFormatName(object documentDto)
        {
            // Throws InvalidCastException if the item is not a DocumentDTO.
            return ((DocumentDTO)documentDto).FormatName;
        }

        private void rep_Documents_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data item, so they are skipped before
            // the wrapper cast.
            if (e.Item.ItemType == ListItemType.Header
                                 || e.Item.ItemType == ListItemType.Footer
                                 || e.Item.ItemType == ListItemType.Separator)
            {
                return;
            }

            var wrapper = (ReviewDocumentDTOWrapper)e.Item.DataItem;

            // The document id, review id and modification count go with the shared comment
            // selection settings to fetch the report for this document only.
            var commentParams = new ListCommentParamsDTO
            {
                DocumentId = wrapper.Dto.DocumentId,
                ReviewId = ReviewId,
                RootUrl = ResolveUrl("~/")
            };

            commentParams.ModificationCount = wrapper.DocumentDTO.ModificationCount;
            CommentSelector.FillListCommentParams(commentParams, CommentSelectionControl, false);

            var document = _bsMgr.GetReconcileReport(_loginContext, commentParams, false, false);

            var reportBody = (PlaceHolder)e.Item.FindControl("plc_ReportBody");

            // When no report comes back, the item's placeholder is left empty.
            if (document != null)
            {
                var literal = new Literal();

                // Turns escaped markup in the XML back into tags and line breaks into <br />
                // elements. &amp; is replaced last, so "&amp;lt;" becomes "&lt;" and not "<".
                var xmlString = document.OuterXml.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&")
                    .Replace("\r\n", "<br />");

                literal.Text = HtmlUtils.EncodeInnerHtml(xmlString);
                reportBody.Controls.Add(literal);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so the ItemDataBound handler is attached before
            // PageLoadEvent binds rep_Documents.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rep_Documents.ItemDataBound += new RepeaterItemEventHandler(this.rep_Documents_ItemDataBound);
        }
    }
}
