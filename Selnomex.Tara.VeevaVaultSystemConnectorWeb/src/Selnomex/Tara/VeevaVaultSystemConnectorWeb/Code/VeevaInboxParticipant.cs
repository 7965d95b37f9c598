/*
 * Holds one inbox row for a review participant: display fields copied from the participant
 * wrapper, plus two icon flags set by comparing the review's status with the state of its first
 * Vault document. The constructor must run first, because it fetches that document id, and it does
 * so only for Vault UI reviews that are not finished. InitWithVeevaData then reads the Vault
 * document the caller looked up and sets at most one of the two flags. A document id of 0 means
 * there is no document, and then neither flag is set.
 */
namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb.Code
{
    using System.Linq;

    using Selnomex.Tara.BSInterface;
    using static Selnomex.Tara.BSInterface.Documents;
    using Selnomex.Tara.TaraWeb.Code.DTOWrappers;
    using Selnomex.Tara.VeevaVaultSystemConnector;

    public sealed class VeevaInboxParticipant
    {
        private readonly ParticipantDTOWrapper _participantDtoWrapper;

        /// <summary>
        /// Set once in the constructor; a true value stops both the document lookup and the icon
        /// checks.
        /// </summary>
        private readonly bool _isFinishStatus;

        internal int FirstVeevaDocumentId { get; }

        internal VeevaInboxParticipant(Methods bsMgr, LoginContext loginContext, ParticipantDTOWrapper participantDtoWrapper, bool isVaultUiReview, bool isFinishStatus)
        {
            _participantDtoWrapper = participantDtoWrapper;
            IsVaultUiReview = isVaultUiReview;
            _isFinishStatus = isFinishStatus;
            ReviewId = _participantDtoWrapper.ReviewId;
            ParticipantId = _participantDtoWrapper.ObjectId;
            ReviewEndDate = _participantDtoWrapper.ReviewEndDate;
            // Only Vault UI reviews pass the title through VeevaVaultUtils.ReviewTitleToDisplay;
            // other reviews show the title unchanged.
            ReviewTitleToDisplay = IsVaultUiReview ? VeevaVaultUtils.ReviewTitleToDisplay(_participantDtoWrapper.ReviewTitle) : _participantDtoWrapper.ReviewTitle;
            ReviewStatusToDisplay = _participantDtoWrapper.ReviewStatus;
            ParticipantStatusToDisplay = _participantDtoWrapper.Status;
            OwnerFullName = _participantDtoWrapper.OwnerFullName;
            
            if (!IsVaultUiReview || _isFinishStatus)
            {
                return;
            }
            var allVeevaDocs = bsMgr.ListReviewDocuments(loginContext, _participantDtoWrapper.Dto.ReviewId, false, true);
            // The id is parsed from the first listed document's ExtRef; an empty list leaves 0,
            // which InitWithVeevaData treats as nothing to check.
            FirstVeevaDocumentId = allVeevaDocs.Any() ? new VeevaExtRef(allVeevaDocs.First().DocumentDTO.ExtRef).DocId : 0;
        }

        internal void InitWithVeevaData(VeevaVaultServer veevaVaultServer, Selnomex.Tara.VeevaVaultSystemConnector.Context.DocumentReview veevaDocument)
        {
            if (!IsVaultUiReview || FirstVeevaDocumentId == 0 || _isFinishStatus)
            {
                return;
            }
            // A missing Vault document, for a review that does list one, is shown as an
            // early-cancelled workflow.
            if (veevaDocument == null)
            {
                CanIconWorkflowCancelledEarlyVisible = true;
                return;
            }
            InitialVeevaUiReviewByVeevaDocStatus(veevaVaultServer.VaultUISettings, veevaDocument.status);
        }

        /// <summary>
        /// Determines the visibility of the Cancel icons.
        /// </summary>
        /// <param name="vaultUiSetting">the vaultUiSetting of the veevaInboxParticipant. </param>
        /// <param name="veevaDocStatus">the veevaDocStatus of the veevaInboxParticipant. </param>
        private void InitialVeevaUiReviewByVeevaDocStatus(VaultUISettings vaultUiSetting, string veevaDocStatus)
        {
            // Maps each review status code to the Vault state its document is expected to be in:
            // N, H and S expect StateInCreateSelleTra, and P, O, C and T expect StateInSelleTra.
            var reviewTaraAndVeevaDocStatuses = new System.Collections.Generic.Dictionary<string, string>()
            {
                {"N", vaultUiSetting.StateInCreateSelleTra}, 
                {"H", vaultUiSetting.StateInCreateSelleTra},
                {"S", vaultUiSetting.StateInCreateSelleTra},
                {"P", vaultUiSetting.StateInSelleTra},
                {"O", vaultUiSetting.StateInSelleTra},
                {"C", vaultUiSetting.StateInSelleTra},
                {"T", vaultUiSetting.StateInSelleTra}
            };
            // The status code must match exactly, while the Vault state is compared ignoring case;
            // a match leaves both flags false.
            bool isTaraAndVeevaStatusMatch = reviewTaraAndVeevaDocStatuses.Any(x => x.Key == _participantDtoWrapper.Dto.ReviewDTO.Status && x.Value.Equals(veevaDocStatus, System.StringComparison.InvariantCultureIgnoreCase));
            if (isTaraAndVeevaStatusMatch)
            {
                return;
            }
            
            // Example: status P expects StateInSelleTra, so a document still in
            // StateInCreateSelleTra shows the state-in-create icon, and any other state shows the
            // cancelled-early icon. A status N document that is not in StateInCreateSelleTra also
            // gets the cancelled-early icon. First throws if the review status is none of the
            // seven codes.
            if (reviewTaraAndVeevaDocStatuses.First(x => x.Key == _participantDtoWrapper.Dto.ReviewDTO.Status).Value.Equals(vaultUiSetting.StateInSelleTra) && veevaDocStatus.Equals(vaultUiSetting.StateInCreateSelleTra, System.StringComparison.InvariantCultureIgnoreCase)) 
            {
                CanIconDocumentStateInCreatePrVisible = true;
            }
            else
            {
                CanIconWorkflowCancelledEarlyVisible = true;
            }
        }

        public string ReviewId { get; }

        public string ParticipantId { get; }

        public string ReviewEndDate { get; set; }

        public bool IsVaultUiReview { get; }
        
        public string ReviewTitleToDisplay { get; }
         
        public string ReviewStatusToDisplay { get; }

        public string ParticipantStatusToDisplay { get; }

        public string OwnerFullName { get; }

        public bool CanIconWorkflowCancelledEarlyVisible { get; private set; }

        public bool CanIconDocumentStateInCreatePrVisible { get; private set; }

    }
}
