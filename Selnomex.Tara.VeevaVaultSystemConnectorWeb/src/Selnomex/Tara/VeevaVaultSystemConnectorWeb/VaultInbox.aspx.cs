using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using log4net;

using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using Selnomex.Tara.VeevaVaultSystemConnectorWeb.Code;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{
    /// <summary>
    /// The Vault user's inbox: the reviews the user owns (one VeevaInboxReview per row, with the
    /// actions its flags allow), or with view=participant the reviews the user takes part in.
    /// VVInbox, VVSessionTimeout and the Vault review pages come back here.
    /// </summary>
    public partial class VaultInbox : TaraPage
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public const string VIEW_PARTICIPANT = "participant";

        protected string _view;
        private VaultContext _vaultCtx;
        private VeevaVaultServer _vault;

        protected override void PageLoadEvent(object sender, EventArgs e)
        {
            _view = Utils.ParseOptionalString(Request["view"], "");
            _vaultCtx = (VaultContext)_loginContext.ExternalSession;
            _vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(_loginContext.SubjectExtSourceDTO.ExtSource);

            // As on the review pages: an expired Vault session goes to the session timeout page.
            _vaultCtx.KeepAlive(true);
            if (!_vaultCtx.IsSessionValid)
            {
                Response.Redirect("Public/PRSessionTimeout.aspx", true);
            }

            // A postback rebinds after its command has run.
            if (!IsPostBack)
            {
                RefreshInbox();
            }
        }

        private void RefreshInbox()
        {
            var participantView = _view == VIEW_PARTICIPANT;
            rpt_Reviews.Visible = !participantView;
            rpt_Participants.Visible = participantView;
            if (participantView)
            {
                rpt_Participants.DataSource = ListParticipantRows();
                rpt_Participants.DataBind();
            }
            else
            {
                rpt_Reviews.DataSource = ListReviewRows();
                rpt_Reviews.DataBind();
            }
        }

        /// <summary>
        /// The user's own reviews, deleted ones included so that the recycle-bin actions can be
        /// offered.
        /// </summary>
        private List<VeevaInboxReview> ListReviewRows()
        {
            var listReviewDto = new ListReviewDTO
            {
                ParentReviewId = Reviews.NO_REVIEW,
                ReviewType = Reviews.REVIEWTYPE_REVIEW,
                OwnerId = _loginContext.SubjectId,
                IncludeDeletedReviews = true,
                IncludeOwnerDto = true
            };
            var rows = new List<VeevaInboxReview>();
            foreach (ReviewDTOWrapper wrapper in MakeWrapperDataSource(_bsMgr.ListReviews(_loginContext, listReviewDto), typeof(ReviewDTOWrapper)))
            {
                var row = new VeevaInboxReview(_bsMgr, _loginContext, wrapper, VeevaVaultUtils.IsVaultUIReview(_bsMgr, _loginContext, wrapper.Dto.ObjectId));
                var veevaDocument = row.FirstVeevaDocumentId == 0 ? null : _vaultCtx.RetrieveDocumentReviewMetadata(row.FirstVeevaDocumentId, _vault.VaultUISettings);
                row.InitWithVeevaData(_vault, veevaDocument);
                List<DocumentRole> participantInWorkflow = null;
                if (row.IsReviewNeedToCheckReSyncRole && veevaDocument.SelleTraType.Equals(VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE))
                {
                    _vaultCtx.GetPrRolesFromActiveWorkflow(new[] { row.FirstVeevaDocumentId }).TryGetValue(row.FirstVeevaDocumentId, out participantInWorkflow);
                }
                row.InitResyncRole(participantInWorkflow);
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// The started reviews of others that the user takes part in.
        /// </summary>
        private List<VeevaInboxParticipant> ListParticipantRows()
        {
            var listParticipantParams = new ListParticipantParamsDTO
            {
                SubjectId = _loginContext.SubjectId,
                ReviewStatus = new[] { "P", "O", "C", "T" },
                IncludeReviewDto = true,
                IncludeOwnerDto = true,
                ReviewType = Reviews.REVIEWTYPE_REVIEW,
                ExcludeReviewsWhereOwner = true,
                SortBy = (int)ListParticipantParamsDTO.SortByColumn.EndDate
            };
            var rows = new List<VeevaInboxParticipant>();
            foreach (ParticipantDTOWrapper wrapper in MakeWrapperDataSource(_bsMgr.ListParticipantsBySubject(_loginContext, listParticipantParams), typeof(ParticipantDTOWrapper)))
            {
                var reviewId = wrapper.Dto.ReviewId;
                var row = new VeevaInboxParticipant(_bsMgr.Documents, _loginContext, wrapper, VeevaVaultUtils.IsVaultUIReview(_bsMgr, _loginContext, reviewId), wrapper.Dto.ReviewDTO.Status.Equals("Finished"));
                row.InitWithVeevaData(_vault, row.FirstVeevaDocumentId == 0 ? null : _vaultCtx.RetrieveDocumentReviewMetadata(row.FirstVeevaDocumentId, _vault.VaultUISettings));
                rows.Add(row);
            }
            return rows;
        }

        protected void rpt_Reviews_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            var reviewId = int.Parse((string)e.CommandArgument);
            Log.Debug("VaultInbox " + e.CommandName + " for review " + reviewId);
            try
            {
                switch (e.CommandName)
                {
                    case "Start":
                        StartReview(reviewId);
                        break;
                    case "Close":
                        UpdateReviewStatus(reviewId, "C");
                        break;
                    case "Complete":
                        UpdateReviewStatus(reviewId, "T");
                        break;
                    case "Reopen":
                        UpdateReviewStatus(reviewId, "P");
                        break;
                    case "Finish":
                        if (!VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, reviewId, _vault.VaultUISettings.ActionFinishPRLabel))
                        {
                            lbl_Message.Text = Resources.VaultCloseout.finishActionFailMsg;
                        }
                        break;
                    // The first delete moves the review to the recycle bin, a delete there purges it.
                    case "Delete":
                    case "Purge":
                        _bsMgr.DeleteReview(_loginContext, reviewId);
                        break;
                    case "DeleteFailedPrep":
                        DeleteFailedPrepReview(reviewId);
                        break;
                    case "ResyncRole":
                        var results = new VaultReviewTemplate(_bsMgr, _loginContext, _loginContext.SubjectExtSourceDTO.ExtSource).ResyncParticipants(reviewId, _vault);
                        lbl_Message.Text = string.Join("<br/>", results.Select(x => Server.HtmlEncode(x.ToString())));
                        break;
                }
            }
            catch (TaraUserException tue)
            {
                Log.Error("VaultInbox " + e.CommandName + " for review " + reviewId + ": " + tue.UserMessage);
                lbl_Message.Text = Server.HtmlEncode(tue.UserMessage);
            }
            RefreshInbox();
        }

        /// <summary>
        /// As VaultNewReview's start: the review is started, then the Vault "invite" action runs,
        /// or for a multiple-workflow review its Vault workflow is started.
        /// </summary>
        private void StartReview(int reviewId)
        {
            WebUtils.StartReview(_bsMgr, _loginContext, reviewId);
            if (RetrieveVeevaDocument(reviewId)?.SelleTraType == VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE)
            {
                VeevaVaultUtils.StartOneWorkflowReview(_bsMgr, _loginContext, reviewId);
            }
            else if (!VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, reviewId, _vault.VaultUISettings.ActionInviteToPRLabel))
            {
                lbl_Message.Text = Server.HtmlEncode("Unable to execute workflow action '" + _vault.VaultUISettings.ActionInviteToPRLabel + "'. Please do this manually.");
            }
        }

        private void UpdateReviewStatus(int reviewId, string newStatus)
        {
            ReviewDTO reviewDTO = _bsMgr.GetReview(_loginContext, reviewId);
            reviewDTO.Status = newStatus;
            _bsMgr.SaveReview(_loginContext, reviewDTO);
        }

        /// <summary>
        /// As VaultNewReview's cancel of an existing review: a multiple-workflow review goes through
        /// its one-workflow delete; any other is deleted (and purged), then its Vault document is
        /// taken back with "undo Create SelleTra", "Cancel SelleTra" where failed reviews are
        /// cancelled, and its document role users are removed.
        /// </summary>
        private void DeleteFailedPrepReview(int reviewId)
        {
            if (RetrieveVeevaDocument(reviewId)?.SelleTraType == VaultReviewTemplate.NEW_REVIEW_TYPE_MULTIPLE)
            {
                VeevaVaultUtils.DeleteOneWorkflowReview(_loginContext, _bsMgr, reviewId);
                return;
            }

            DocumentDTO doc = _bsMgr.GetDocument(_loginContext, VeevaVaultUtils.GetReviewDocumentId(_bsMgr, _loginContext, reviewId), reviewId);
            VeevaExtRef extRef = new VeevaExtRef(doc.ExtRef);
            _bsMgr.DeleteReview(_loginContext, reviewId);
            ReviewDTO reviewDto = _bsMgr.GetReview(_loginContext, reviewId);
            if (reviewDto != null && reviewDto.Deleted == 1)
            {
                _bsMgr.DeleteReview(_loginContext, reviewId);
            }

            VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, extRef.DocId, extRef.MajorVersion, extRef.MinorVersion, _vault.VaultUISettings.ActionUndoCreatePRLabel);
            if (bool.Parse(_vault.VaultUISettings.CancelFailedReviews))
            {
                VeevaVaultUtils.ExecuteWorkflow(_bsMgr, _loginContext, extRef.DocId, extRef.MajorVersion, extRef.MinorVersion, _vault.VaultUISettings.ActionCancelPRLabel);
            }
            if (!VeevaVaultUtils.DeleteDocumentRoleUsersByDocument(_loginContext, extRef.DocId))
            {
                Log.Error("Unable to delete document role users for Document '" + extRef.DocId + "'");
            }
        }

        /// <summary>
        /// The Vault document of the review's first document, null when Vault does not hold it.
        /// </summary>
        private DocumentReview RetrieveVeevaDocument(int reviewId)
        {
            DocumentDTO doc = _bsMgr.GetDocument(_loginContext, VeevaVaultUtils.GetReviewDocumentId(_bsMgr, _loginContext, reviewId));
            return _vaultCtx.RetrieveDocumentReviewMetadata(VeevaVaultUtils.DocIdFromExtRef(doc.ExtRef), _vault.VaultUISettings);
        }

        /// <summary>
        /// A text of the inbox resources, for the markup (which sees the site's global resources,
        /// not these).
        /// </summary>
        protected string InboxText(string key)
        {
            return Resources.VaultInbox.ResourceManager.GetString(key, Resources.VaultInbox.Culture);
        }

        /// <summary>
        /// The onclick of an action button: the confirmation with the review title in place of %s.
        /// </summary>
        protected string ConfirmScript(string key, object title)
        {
            return "return confirm(" + Utils.QuoteForJavascript(InboxText(key).Replace("%s", Convert.ToString(title))) + ");";
        }

        /// <summary>
        /// The onclick of a button that only explains why the action cannot run.
        /// </summary>
        protected string AlertScript(string key)
        {
            return "alert(" + Utils.QuoteForJavascript(InboxText(key)) + "); return false;";
        }
    }
}
