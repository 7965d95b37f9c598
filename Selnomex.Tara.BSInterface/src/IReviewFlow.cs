/*
 * Contract for one named review flow. It supplies flow-specific configuration, capability flags,
 * participant role defaults and a document preparer for each format. It also takes hooks for
 * changes to participants, review status, documents, reviews and ownership.
 */
using System.Collections.Generic;
using System.Xml;
using Selnomex.Tara.BSInterface.DTOs;

namespace Selnomex.Tara.BSInterface
{
    public interface IReviewFlow
    {
        string ReviewFlowName { get; }
        ConfigSetting[] GetDisabledConfigSettings(XmlDocument configDocument);
        /// <summary>
        /// The review type id is nullable here, so configurations can be asked for without a type.
        /// SaveReviewFlowConfigurations, by contrast, takes a plain int.
        /// </summary>
        IDictionary<string, string> GetReviewFlowConfigurations(LoginContext loginContext, int? reviewTypeId);
        IDictionary<string, IEnumerable<ReviewFlowSelectionSource>> GetReviewFlowCustomSelectionSources(LoginContext loginContext, int? reviewTypeId);
        /// <summary>
        /// Writes a whole dictionary of name-to-value strings for one review type.
        /// </summary>
        void SaveReviewFlowConfigurations(LoginContext loginContext, int reviewTypeId, IDictionary<string, string> configurations);
        void SaveDocumentAdvanceSettingsForReview(LoginContext loginContext, DocumentUploadInfoDTO documentUploadInfoDto);
        void ValidateUploadedFile(LoginContext loginContext, int reviewId, string fileName);
        void OnParticipantsUpdated(int reviewId);
        string GetDocumentPreparationInitialQueueStatus(LoginContext loginContext, int reviewId, string documentFormatName, bool hasFileContents);

        bool IsMultiphase { get; } // method of inspection; will the workflow engine have more than one phase
        bool AllowDoZone { get; }
        bool AllowFlightMode { get; }
        bool AllowSubReview { get; }
        bool AllowDoCloneReview { get; }
        bool AllowDoCloneTemplate { get; }
        /// <summary>
        /// Chosen by document format name, so one flow can hand different formats to different
        /// preparers.
        /// </summary>
        IReviewDocumentPreparer GetReviewDocumentPreparer(string documentFormatName);
        void HandleReviewStatusChanged(LoginContext loginContext, ReviewDTO reviewDto, string initialStatus);

        void OnDocumentDeleted(int reviewId, int documentId);
        /// <summary>
        /// Unlike OnDocumentDeleted, this hook also receives the login context and the review type
        /// id.
        /// </summary>
        void OnReviewDeleted(LoginContext loginContext, int reviewTypeId, int reviewId);
        //directive pertaining to specific stuff in participant; default assignment, initial roles, and restricted roles (cannot specify)
        string ReviewParticipantsDefaultRole { get; }
        string[] ReviewParticipantsInitialRoles { get; }
        string[] ReviewParticipantsRestrictedRoles { get; }
        //(Could be possible to refactor methods from other interfaces)
        string GetValidatedParticipantsDefaultRole(LoginContext loginContext, int reviewId, string[] roleList);
        void UpdateDocumentUploadInfoDto(LoginContext loginContext, DocumentUploadInfoDTO documentUploadInfoDto);

        string GetDecryptedWordProtectionPassword(LoginContext loginContext, int reviewId);

        string GetParticipantsDefaultRole(LoginContext loginContext, Configs.ObjectType objectType, int refObjectId);

        /// <summary>
        /// The dictionary argument is optional and null by default, so callers may leave it out. It
        /// maps int keys to bool values.
        /// </summary>
        IEnumerable<ReviewDTO> GetOfflineReview(LoginContext loginContext, ReviewDTO reviewDto,
            IDictionary<int, bool> workgroupHasFlightModeLicenseCache = null);

        DistEntryDTO[] GetListOfDistributionEntries(LoginContext loginContext, int distributionId, int reviewId, int workgroupId, bool includeInactiveUser);
        void OnTransferOwnership(string reviewStatus, int reviewId);
        /// <summary>
        /// An overload that takes search text in place of the distribution id, workgroup id and
        /// inactive-user flag.
        /// </summary>
        DistEntryDTO[] GetListOfDistributionEntries(LoginContext loginContext, string searchText, int reviewId);

        string GetRoleFilter();
        void GenerateCompareDocument(int documentId, string tempDir, IFileLogger flog);

    }
}
