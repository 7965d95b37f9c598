/*
 * Default IReviewFlow: it answers feature and role questions with fixed values, leaves most
 * lifecycle hooks empty, and hands real work to the BSManager and file-format manager given to its
 * constructors. Subclasses change behaviour by overriding the virtual members.
 * GetDisabledConfigSettings is not virtual, but it reads the overridable ReviewFlowName, so each
 * subclass reads its own configuration section. Members that query configuration, licensing,
 * documents or distribution lists need BsManager to be set, and preparation lookups need
 * FileFormatManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;

namespace Selnomex.Tara.BusinessServices.ReviewFlow
{
    public class StandardReviewFlow : IReviewFlow
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Exposed to subclasses; the private logger above serves this class's own methods.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected BSManager BsManager { get; }

        protected IFileFormatManager FileFormatManager { get; }

        /// <summary>
        /// Leaves BsManager and FileFormatManager unset.
        /// </summary>
        public StandardReviewFlow()
        {
        }

        /// <summary>
        /// Chains to the single-argument constructor, so BsManager is set before FileFormatManager.
        /// </summary>
        public StandardReviewFlow(BSManager bsManager, IFileFormatManager fileFormatManager) : this(bsManager)
        {
            FileFormatManager = fileFormatManager;
        }

        public StandardReviewFlow(BSManager bsManager)
        {
            BsManager = bsManager;
        }

        /// <summary>
        /// Also acts as the key that selects this flow's section in GetDisabledConfigSettings.
        /// </summary>
        public virtual string ReviewFlowName => "Standard";

        public virtual bool IsMultiphase => false;

        public virtual bool AllowDoZone => true;

        public virtual bool AllowFlightMode => true;

        public virtual bool AllowSubReview => true;

        public virtual bool AllowDoCloneReview => true;

        public virtual bool AllowDoCloneTemplate => true;

        public virtual string ReviewParticipantsDefaultRole => "Reviewer";

        public virtual string[] ReviewParticipantsInitialRoles => new[] { "Author", "Reviewer", "Contributor" };

        public virtual string[] ReviewParticipantsRestrictedRoles => null;

        public virtual string GetDocumentPreparationInitialQueueStatus(LoginContext loginContext, int reviewId, string documentFormatName, bool hasFileContents)
        {
            // The result is "Q" only when there are contents, the document belongs to a review,
            // and its format requires preparation; otherwise it is "C". Example: a file with
            // contents and reviewId equal to Reviews.NO_REVIEW returns "C" without looking up the
            // format, because && stops early.
            if (hasFileContents && reviewId != Reviews.NO_REVIEW && FileFormatManager.GetFormat(documentFormatName).RequiresPreparation)
            {
                return "Q";
            }

            return "C";
        }

        public virtual IReviewDocumentPreparer GetReviewDocumentPreparer(string documentFormatName)
        {
            return FileFormatManager.GetReviewDocumentPreparer(documentFormatName);
        }

        public virtual void HandleReviewStatusChanged(LoginContext loginContext, ReviewDTO reviewDto, string initialStatus)
        {
        }

        public ConfigSetting[] GetDisabledConfigSettings(XmlDocument configDocument)
        {
            var disabledSettings = new List<ConfigSetting>();
            // Selects every disabledsettings element under the reviewflow whose name attribute
            // equals ReviewFlowName; each match adds its setting children.
            var disabledSettingsNodes = configDocument.SelectNodes("configuration/reviewflows/reviewflow[@name='" + ReviewFlowName + "']/disabledsettings");

            if (disabledSettingsNodes != null)
            {
                foreach (XmlNode disabledSettingsNode in disabledSettingsNodes)
                {
                    var settingNodes = disabledSettingsNode.SelectNodes("setting");
                    if (settingNodes != null)
                    {
                        // A setting without a name attribute gets an empty Name, and a missing
                        // overrideValue leaves Default null.
                        disabledSettings.AddRange(settingNodes.Cast<XmlNode>().Select(setting => new ConfigSetting
                        {
                            Name = setting.Attributes?["name"]?.Value ?? string.Empty,
                            Default = setting.Attributes?["overrideValue"]?.Value
                        }));
                    }

                    log.Debug("Found object type " + disabledSettingsNode.Name + ".");
                }
            }

            // When no section matches, the result is an empty array, not null.
            return disabledSettings.ToArray();
        }

        public virtual void OnReviewDeleted(LoginContext loginContext, int reviewTypeId, int reviewId)
        {
        }

        public virtual void OnDocumentDeleted(int reviewId, int documentId)
        {
        }

        public virtual IDictionary<string, string> GetReviewFlowConfigurations(LoginContext loginContext, int? reviewTypeId)
        {
            return new Dictionary<string, string>();
        }

        public virtual IDictionary<string, IEnumerable<ReviewFlowSelectionSource>> GetReviewFlowCustomSelectionSources(LoginContext loginContext, int? reviewTypeId)
        {
            return new Dictionary<string, IEnumerable<ReviewFlowSelectionSource>>();
        }

        public virtual void SaveReviewFlowConfigurations(LoginContext loginContext, int reviewTypeId, IDictionary<string, string> configurations)
        {
        }

        public virtual void SaveDocumentAdvanceSettingsForReview(LoginContext loginContext, DocumentUploadInfoDTO documentUploadInfoDto)
        {
        }

        public virtual void ValidateUploadedFile(LoginContext loginContext, int reviewId, string fileName)
        {
            // Throws a user-facing exception that names the file when its format is not enabled
            // for upload in this login context.
            if (!BsManager.IsFileFormatEnabledForUpload(loginContext, fileName))
            {
                throw new TaraUserException(TaraUserExceptionCode.UploadDisabledFileFormat, BSResource.UploadDisabledFileFormatMessage, fileName);
            }
        }

        public virtual void OnParticipantsUpdated(int reviewId)
        {
        }

        public virtual string GetValidatedParticipantsDefaultRole(LoginContext loginContext, int reviewId, string[] roleList)
        {
            // The configured role is trimmed before it is compared with the list; a missing
            // configuration or a null value matches no role.
            string defaultParticipantRole = BsManager.GetConfiguration(loginContext, ObjectType.REVIEW, reviewId, "ParticipantDefaultRole")?.StringParam1?.Trim();

            // When the trimmed configured role is in roleList, that configured value is returned,
            // not the matching list entry. Otherwise the result is "Reviewer" if the list has it,
            // else "Viewer", even when the list lacks "Viewer". Example: a configured " Author "
            // with list {Author, Viewer} returns "Author"; no configuration with list
            // {Contributor} returns "Viewer".
            if (roleList.Any(p => StringUtils.EqualsForInvariantCulture(p, defaultParticipantRole, true, true, true)))
            {
                return defaultParticipantRole;
            }

            return roleList.Any(p => StringUtils.EqualsForInvariantCulture(p, "Reviewer", true, true, true)) ? "Reviewer" : "Viewer";
        }

        public virtual void UpdateDocumentUploadInfoDto(LoginContext loginContext, DocumentUploadInfoDTO documentUploadInfoDto)
        {
            // Always cleared here, whatever the incoming DTO held.
            documentUploadInfoDto.HasOpenSpaceDocumentProtectionSettings = false;
        }

        public virtual void OnTransferOwnership(string reviewStatus, int reviewId)
        {
        }

        public virtual string GetDecryptedWordProtectionPassword(LoginContext loginContext, int reviewId)
        {
            return null;
        }

        /// <summary>
        /// This is an iterator, so nothing runs, not even the document listing, until the result is
        /// enumerated. It yields the review at most once: only when the review has a Word-family
        /// document and its workgroup has flight mode licensed.
        /// </summary>
        public virtual IEnumerable<ReviewDTO> GetOfflineReview(LoginContext loginContext, ReviewDTO reviewDto, IDictionary<int, bool> workgroupHasFlightModeLicenseCache = null)
        {
            // Callers can share one cache across reviews so that each workgroup's licence check
            // runs once; without one, a private cache is used for this call.
            workgroupHasFlightModeLicenseCache = workgroupHasFlightModeLicenseCache ?? new Dictionary<int, bool>();

            DocumentDTO[] documents = BsManager.ListDocuments(loginContext, reviewDto.ObjectId, true, false);

            bool anyWordDocument = documents.Any(d =>
                d.FormatName == "MSWord" ||
                d.FormatName == "MSWordRtf" ||
                d.FormatName == "MSWordDocx" ||
                d.FormatName == "MSWordDocm" ||
                d.FormatName == "MSWordDot" ||
                d.FormatName == "MSWordDotm" ||
                d.FormatName == "MSWordDotx");

            if (!anyWordDocument)
            {
                yield break;
            }

            if (!workgroupHasFlightModeLicenseCache.ContainsKey(reviewDto.WorkgroupId))
            {
                WorkgroupDTO workgroup = BsManager.GetWorkgroup(loginContext, reviewDto.WorkgroupId);
                // A workgroup counts as licensed when it uses the login's own licence file or the
                // flight-mode feature is licensed for it. Example: two reviews in workgroup 7 with
                // a shared cache call GetWorkgroup only once.
                workgroupHasFlightModeLicenseCache.Add(reviewDto.WorkgroupId,
                    workgroup.LicenseId == loginContext.LicenseFileDTO.ObjectId || BsManager.IsFlightModeFeatureLicensed(loginContext, workgroup.LicenseId));
            }

            if (workgroupHasFlightModeLicenseCache[reviewDto.WorkgroupId])
            {
                yield return reviewDto;
            }
        }

        public virtual void GenerateCompareDocument(int documentId, string tempDir, IFileLogger flog)
        {
        }

        public virtual string GetParticipantsDefaultRole(LoginContext loginContext, ObjectType objectType, int refObjectId)
        {
            ConfigDTO config = BsManager.GetConfiguration(loginContext, objectType, refObjectId, "ParticipantDefaultRole");
            // Unlike GetValidatedParticipantsDefaultRole, the configured value is neither trimmed
            // nor checked against a role list. A missing configuration or null value falls back to
            // ReviewParticipantsDefaultRole, which is "Reviewer" here.
            return config?.StringParam1 ?? ReviewParticipantsDefaultRole;
        }

        public virtual DistEntryDTO[] GetListOfDistributionEntries(LoginContext loginContext, int distributionId, int reviewId, int workgroupId, bool includeInactiveUser)
        {
            // Passes the given workgroup through to BsManager.
            return BsManager.ListDistEntries(loginContext, distributionId, workgroupId, includeInactiveUser);
        }

        public virtual DistEntryDTO[] GetListOfDistributionEntries(LoginContext loginContext, string searchText, int reviewId)
        {
            // The search runs in the login context's workgroup, since this overload takes no
            // workgroup.
            return BsManager.ListDistEntries(loginContext, searchText, loginContext.WorkgroupId);
        }

        public virtual string GetRoleFilter() => null;
    }
}
