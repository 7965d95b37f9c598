/*
 * Works out the display state of one review row in an inbox: its title, status text, entry link,
 * and which buttons and icons show. The constructor sets what the review record and its documents
 * decide, through the BSInterface managers. InitWithVeevaData then checks the first Vault
 * document's state against the review status. After that, InitResyncRole may check whether
 * participants or sharing need a resync. The calls must run in that order, because InitResyncRole
 * reads the flag and document that InitWithVeevaData stores.
 */
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Code
{
    public sealed class VeevaInboxReview
    {
        private readonly BSInterface.BSInterface _bsMgr;
        private readonly LoginContext _loginContext;
        /// <summary>
        /// Stays false unless the constructor reaches the document preparation check, so Start
        /// stays hidden for every review that skips it.
        /// </summary>
        private readonly bool _isAllDocumentsDonePrepare;
        private readonly ReviewDTOWrapper _reviewDtoWrapper;
        /// <summary>
        /// Both stay null until InitWithVeevaData runs; InitialVeevaUiReviewByVeevaDoc and
        /// InitResyncRole read them without null checks.
        /// </summary>
        private VeevaVaultServer _veevaVaultServer;
        private DocumentReview _veevaDocument;
        /// <summary>
        /// This is an exact, case-sensitive match, so any other spelling of the status counts as
        /// not finished.
        /// </summary>
        private bool IsFinishStatus => _reviewDtoWrapper.Dto.Status.Equals("Finished");
        private bool IsReviewDeleted => _reviewDtoWrapper.Dto.Deleted == 1;
        /// <summary>
        /// Only set at the end of InitialVeevaUiReviewByVeevaDoc, so it stays false whenever an
        /// earlier step returns, and InitResyncRole then does nothing.
        /// </summary>
        internal bool IsReviewNeedToCheckReSyncRole { get; private set; }
        /// <summary>
        /// N, H, S and any other code count as not started.
        /// </summary>
        private bool IsReviewStarted
        {
            get
            {
                switch (_reviewDtoWrapper.Dto.Status)
                {
                    case "Finished":
                    case "P":
                    case "C":
                    case "O":
                    case "T":
                        return true;
                    default:
                        return false;
                }
            }
        }
        internal VeevaInboxReview(BSInterface.BSInterface bsMgr, LoginContext loginContext, ReviewDTOWrapper reviewDtoWrapper, bool isVaultUiReview)
        {
            _bsMgr = bsMgr;
            _loginContext = loginContext;
            _reviewDtoWrapper = reviewDtoWrapper;
            IsVaultUiReview = isVaultUiReview;
            ReviewId = _reviewDtoWrapper.ObjectId;
            ReviewEndDate = _reviewDtoWrapper.EndDate;
            // Vault UI reviews show their title as reshaped by VeevaVaultUtils; other reviews show
            // the raw title.
            ReviewTitleToDisplay = IsVaultUiReview ? VeevaVaultUtils.ReviewTitleToDisplay(_reviewDtoWrapper.Dto.Title) : _reviewDtoWrapper.Dto.Title;
            // A finished review shows its raw status, while all other reviews use the wrapper's
            // ReviewStatus text.
            ReviewStatusToDisplay = IsFinishStatus ? _reviewDtoWrapper.Dto.Status : _reviewDtoWrapper.ReviewStatus;
            // Purge and Delete split finished reviews by their deleted flag. Later steps can still
            // turn Delete on for unfinished Vault UI reviews.
            CanBtnPurgeReviewRecycleBinVisible = IsReviewDeleted && IsFinishStatus;
            CanBtnDeleteVisible = !IsReviewDeleted && IsFinishStatus;

            // Compound reviews keep only the title, status, purge and delete settings: no entry
            // link and no document lookup.
            if (_reviewDtoWrapper.Dto.IsCompound) return;

            if (IsReviewStarted && !IsReviewDeleted)
            {
                // When the current subject is not a participant, the link carries participantid=0.
                var participant = _bsMgr.Participants.GetParticipant(_loginContext, _reviewDtoWrapper.Dto.ObjectId, _loginContext.SubjectId, false);
                EnterReviewLinkUrl = participant == null
                    ? $"../../Main/Default.aspx?reviewid={_reviewDtoWrapper.ObjectId}&participantid=0&action=loaddocumentandquit"
                    : $"../../Main/Default.aspx?reviewid={_reviewDtoWrapper.ObjectId}&participantid={participant.ObjectId}&action=loaddocumentandquit";
                CanBtnControlPanelVisible = true;
                CanEnterReview = true;
            }

            // Non-Vault-UI and finished reviews stop here, leaving FirstVeevaDocumentId at 0,
            // which makes InitWithVeevaData return early.
            if (!IsVaultUiReview || IsFinishStatus) return;
            var docsReview = _bsMgr.Documents.ListReviewDocuments(_loginContext, _reviewDtoWrapper.Dto.ObjectId, false, true);
            // The Vault id comes from the first listed document's ExtRef. It is 0 when the review
            // has no documents.
            FirstVeevaDocumentId = docsReview.Any()
                    ? new VeevaExtRef(docsReview.First().DocumentDTO.ExtRef).DocId
                    : 0;
            if (IsReviewDeleted) return;
            // P and O offer Close and Complete; C offers Complete and Reopen; other codes add
            // nothing here.
            switch (_reviewDtoWrapper.Dto.Status)
            {
                case "P":
                case "O":
                    CanBtnCloseVisible = CanBtnCompleteVisible = true;
                    break;
                case "C":
                    CanBtnCompleteVisible = CanBtnReopenVisible = true;
                    break;
            }
            // Only not-started reviews with at least one document get the preparation checks, so
            // docsReview.First() below cannot be empty.
            if (!IsReviewStarted && docsReview.Any())
            {
                // The review-level "ReviewFailedDocument" permission decides whether failed
                // conversions ("F") still count as done.
                var isDocFailedToImport = _bsMgr.Configs.IsPermittedByConfiguration(_loginContext, Configs.ObjectType.REVIEW, _reviewDtoWrapper.Dto.ObjectId, "ReviewFailedDocument");
                IsFirstDocFailedPrep = docsReview.First().DocumentDTO.ConvertStatus.Equals("F") && !isDocFailedToImport;
                // Every document must be "C" or "F", and an "F" only counts when permitted. For
                // example, C,F without permission gives false, C,C gives true, and C plus any
                // other status gives false.
                _isAllDocumentsDonePrepare = !docsReview.Any(x => x.DocumentDTO.ConvertStatus != "C" && x.DocumentDTO.ConvertStatus != "F") &&
                                             (isDocFailedToImport || !docsReview.Any(x => x.DocumentDTO.ConvertStatus == "F"));
                // This only overwrites the earlier assignment for not-started reviews, which never
                // take the started branch above.
                CanBtnControlPanelVisible = _reviewDtoWrapper.Dto.Status.Equals("S") && !IsFirstDocFailedPrep;
            }
        }
        internal void InitWithVeevaData(VeevaVaultServer veevaVaultServer, DocumentReview veevaDocument)
        {
            _veevaVaultServer = veevaVaultServer;
            _veevaDocument = veevaDocument;
            // The server and document are stored even when this returns early.
            if (!IsVaultUiReview || FirstVeevaDocumentId == 0 || IsFinishStatus) return;

            // A null document means the first Vault document was not found; the row offers Delete
            // unless the review is already deleted.
            if (_veevaDocument == null)
            {
                CanIconDocumentNotFoundVisible = true;
                CanBtnDeleteVisible = !IsReviewDeleted;
                return;
            }

            InitialVeevaUiReviewByVeevaDoc(_veevaDocument.status, _veevaDocument.SelleTraNextAction);
        }
        private void InitialVeevaUiReviewByVeevaDoc(string veevaDocStatus, string veevaDocSelleTraNextAction)
        {
            var veevaUiSettings = _veevaVaultServer.VaultUISettings;
            // Finished reviews never reach here, but the First call below needs every other status
            // to be a key of this map.
            var mapReviewStatusWithVeevaDocState = new Dictionary<string, string>
            {
                ["N"] = veevaUiSettings.StateInCreateSelleTra,
                ["H"] = veevaUiSettings.StateInCreateSelleTra,
                ["S"] = veevaUiSettings.StateInCreateSelleTra,
                ["P"] = veevaUiSettings.StateInSelleTra,
                ["O"] = veevaUiSettings.StateInSelleTra,
                ["C"] = veevaUiSettings.StateInSelleTra,
                ["T"] = veevaUiSettings.StateInSelleTra
            };
            // Each review status expects one configured Vault state. For example, "P" expects
            // StateInSelleTra. The state name is compared case-insensitively.
            var stateNotChange = mapReviewStatusWithVeevaDocState.Any(x => x.Key == _reviewDtoWrapper.Dto.Status && x.Value.Equals(veevaDocStatus, StringComparison.InvariantCultureIgnoreCase));
            // If the status expects StateInSelleTra but the document is in StateInCreateSelleTra
            // (for example, status "O"), the row shows the create-state icon. Any other mismatch
            // shows the cancelled-workflow icon.
            if (!stateNotChange)
            {
                if (mapReviewStatusWithVeevaDocState.First(x => x.Key == _reviewDtoWrapper.Dto.Status).Value.Equals(veevaUiSettings.StateInSelleTra) &&
                    veevaDocStatus.Equals(veevaUiSettings.StateInCreateSelleTra, StringComparison.InvariantCultureIgnoreCase))
                {
                    CanIconDocumentStateInCreatePrOwnerVisible = true;
                    CanBtnDeleteFailedPrepVisible = !IsReviewDeleted;
                    return;
                }

                CanIconWorkflowCancelledEarlyVisible = true;
                CanBtnDeleteVisible = !IsReviewDeleted;
                return;
            }

            // Deleted reviews whose state matches get no further buttons.
            if (IsReviewDeleted) return;
            var reviewStatusIsReInReview = _reviewDtoWrapper.Dto.Status.Equals("T");
            // This is true only when the document's next action is Close, compared
            // case-insensitively.
            var veevaReviewStatusIsOpen =
                veevaDocSelleTraNextAction.Equals(VaultContext.NextActionStates.Close.ToString(), StringComparison.InvariantCultureIgnoreCase);
            // The IsFirstDocFailedPrep flag enables exactly one of the two delete-failed-prep
            // buttons, chosen by the next action.
            CanBtnDeleteFailedPrepWithOpenWorkflowVisible = IsFirstDocFailedPrep && veevaReviewStatusIsOpen;
            CanBtnDeleteFailedPrepVisible = IsFirstDocFailedPrep && !veevaReviewStatusIsOpen;
            CanBtnEditVisible = _reviewDtoWrapper.Dto.Status.Equals("N") || _reviewDtoWrapper.Dto.Status.Equals("H");
            // Start needs status N or H, a first document that did not fail preparation, and all
            // documents done.
            CanBtnStartVisible = CanBtnEditVisible && !IsFirstDocFailedPrep && _isAllDocumentsDonePrepare;
            // For status T, the next action chooses between Finish and Finish-with-open-workflow.
            CanBtnFinishVisible = reviewStatusIsReInReview && veevaReviewStatusIsOpen;
            CanBtnFinishWithOpenWorkflowVisible = reviewStatusIsReInReview && !veevaReviewStatusIsOpen;
            // This keeps a Reopen already enabled by the constructor for status C.
            CanBtnReopenVisible = CanBtnReopenVisible || CanBtnFinishWithOpenWorkflowVisible;
            // A resync check is only needed for P or O when the document is in StateInSelleTra and
            // its next action is Open.
            IsReviewNeedToCheckReSyncRole = ((_reviewDtoWrapper.Dto.Status.Equals("P") || _reviewDtoWrapper.Dto.Status.Equals("O")) &&
                               _veevaDocument.status.Equals(_veevaVaultServer.VaultUISettings.StateInSelleTra, StringComparison.InvariantCultureIgnoreCase)) &&
                                _veevaDocument.SelleTraNextAction.Equals(VaultContext.NextActionStates.Open.ToString(), StringComparison.InvariantCultureIgnoreCase);
        }
        internal void InitResyncRole(List<DocumentRole> participantInWorkflow)
        {
            if (!IsReviewNeedToCheckReSyncRole) return;
            // "multiple" is matched case-sensitively. It checks participants against the workflow
            // tasks, while any other type checks the sharing settings.
            if (_veevaDocument.SelleTraType.Equals("multiple"))
            {
                // A null or empty participant list returns, leaving the resync button and
                // workgroup icon false.
                if (!participantInWorkflow?.Any() ?? true) return;
                var veevaReviewTemplate = new VaultReviewTemplate(_bsMgr, _loginContext, _loginContext.SubjectExtSourceDTO.ExtSource);
                veevaReviewTemplate.CheckParticipantsMatchWorkflowTask(_reviewDtoWrapper.Dto.ObjectId, _veevaVaultServer, participantInWorkflow, out var canResync, out var isWorkgroupNeedToSync);
                CanBtnResyncRoleVisible = canResync;
                CanIconWorkgroupNeedToSyncVisible = isWorkgroupNeedToSync;
                return;
            }
            var veevaReviewTemplateSharing = new VaultReviewTemplate(_bsMgr, _loginContext, _loginContext.SubjectExtSourceDTO.ExtSource);
            // The third output of the sharing check is not used here.
            veevaReviewTemplateSharing.CheckParticipantsMatchSharingSetting(_reviewDtoWrapper.Dto.ObjectId, _veevaVaultServer, out var canResyncSharing, out var isWorkgroupNeedToSyncSharing,
                out _);
            CanBtnResyncRoleVisible = canResyncSharing;
            CanIconWorkgroupNeedToSyncVisible = isWorkgroupNeedToSyncSharing;
        }
        public bool CanIconWorkflowCancelledEarlyVisible { get; private set; }
        public bool CanIconDocumentNotFoundVisible { get; private set; }
        public bool CanIconDocumentStateInCreatePrOwnerVisible { get; private set; }
        public bool CanIconWorkgroupNeedToSyncVisible { get; private set; }
        public bool CanBtnResyncRoleVisible { get; private set; }
        public bool CanBtnEditVisible { get; private set; }
        /// <summary>
        /// Unlike most flags, this has a public setter, so callers can override the computed value.
        /// </summary>
        public bool CanBtnStartVisible { get; set; }
        public bool CanBtnControlPanelVisible { get; }
        public bool CanEnterReview { get; }
        public bool CanBtnDeleteVisible { get; private set; }
        public bool CanBtnDeleteFailedPrepVisible { get; private set; }
        public bool CanBtnDeleteFailedPrepWithOpenWorkflowVisible { get; private set; }
        public bool CanBtnReopenVisible { get; private set; }
        public bool CanBtnFinishVisible { get; private set; }
        public bool CanBtnCompleteVisible { get; }
        public bool CanBtnCloseVisible { get; }
        public bool CanBtnFinishWithOpenWorkflowVisible { get; private set; }
        public bool CanBtnPurgeReviewRecycleBinVisible { get; }
        public string ReviewTitleToDisplay { get; }
        public string EnterReviewLinkUrl { get; }
        public string ReviewStatusToDisplay { get; }
        public bool IsVaultUiReview { get; }
        public bool IsFirstDocFailedPrep { get; }
        /// <summary>
        /// 0 when the review has no documents, is not a Vault UI review, or is finished;
        /// InitWithVeevaData skips Vault checks then.
        /// </summary>
        internal int FirstVeevaDocumentId { get; }
        /// <summary>
        /// Seeded from the wrapper's EndDate, but callers may replace it.
        /// </summary>
        public string ReviewEndDate { get; set; }
        public string ReviewId { get; }
    }
}
