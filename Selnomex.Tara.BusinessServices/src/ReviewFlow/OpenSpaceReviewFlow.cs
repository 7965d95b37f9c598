/*
 * Connects a review flow to an external OpenSpace location chosen per review type, and handles
 * Word document protection along the way. On upload, Word files get a restriction added and are
 * synced to OpenSpace through the preparer interface. When a review reaches status "T", every
 * document is downloaded, its restriction is removed, and it is stored as the "new" file variant.
 * The OpenSpace location is then deleted and compare documents are queued. Compare generation
 * later diffs the stored "orig" and "new" variants. One random protection password per review is
 * kept encrypted in the review's "OpenSpaceDocumentProtection" setting, using a key tied to the
 * location tag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.FileFormats;
using Selnomex.Tara.BusinessServices.OpenSpaces;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.TaraServiceIntf;

namespace Selnomex.Tara.BusinessServices.ReviewFlow
{
	public class OpenSpaceReviewFlow : StandardReviewFlow, IReviewDocumentPreparer
	{
		/// <summary>
		/// Uploads whose full file name contains any of the characters # { } % ~ &amp; or ' are
		/// rejected by ValidateUploadedFile.
		/// </summary>
		private static readonly Regex InvalidSharepointFileNameRegex = new Regex(@"[#{}%~&']");

		/// <summary>
		/// Salt value must be 8 bytes length.
		/// </summary>
		private static readonly byte[] SaltBytes = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

		/// <summary>
		/// Queues deferred work: document preparation, OpenSpace detail sync and compare-document
		/// generation.
		/// </summary>
		private readonly IOpenSpaceQueueManager _openSpaceQueueManager;
		/// <summary>
		/// Performs the direct OpenSpace calls: sync, download and delete.
		/// </summary>
		private readonly IOpenSpacesManager _openSpacesManager;
		/// <summary>
		/// Adds or removes Word editing restrictions on document bytes.
		/// </summary>
		private readonly IOpenSpaceDocumentHandler _documentHandler;
		/// <summary>
		/// File-system access used for the working directory and the temp files of compare
		/// generation.
		/// </summary>
		private readonly IIoHelper _ioHelper;

		/// <summary>
		/// Leaves every injected dependency and the base services unset, so only members that touch
		/// none of them work on an instance built this way.
		/// </summary>
		public OpenSpaceReviewFlow()
		{
		}

		public OpenSpaceReviewFlow(
			BSManager bsManager,
			IFileFormatManager fileFormatManager,
			IOpenSpaceQueueManager openSpaceQueueManager,
			IOpenSpacesManager openSpacesManager,
			IOpenSpaceDocumentHandler documentHandler,
			IIoHelper ioHelper
			)
			: base(bsManager, fileFormatManager)
		{
			_openSpaceQueueManager = openSpaceQueueManager;
			_openSpacesManager = openSpacesManager;
			_documentHandler = documentHandler;
			_ioHelper = ioHelper;
		}

		public OpenSpaceReviewFlow(
			BSManager bsManager,
			IFileFormatManager fileFormatManager,
			IOpenSpaceQueueManager openSpaceQueueManager,
			IOpenSpacesManager openSpacesManager,
			IOpenSpaceDocumentHandler documentHandler
			)
			: this(bsManager, fileFormatManager, openSpaceQueueManager, openSpacesManager, documentHandler, new IoHelper())
		{
		}

		/// <summary>
		/// Shortest chain: defaults to a Word document handler built on the manager's
		/// file-conversion service and to a new IoHelper. A null bsManager passes a null conversion
		/// manager instead of throwing here.
		/// </summary>
		public OpenSpaceReviewFlow(
			BSManager bsManager,
			IFileFormatManager fileFormatManager,
			IOpenSpaceQueueManager openSpaceQueueManager,
			IOpenSpacesManager openSpacesManager
			)
			: this(bsManager, fileFormatManager, openSpaceQueueManager, openSpacesManager, new OpenSpaceWordDocumentHandler(bsManager?.FileConversionManager), new IoHelper())
		{
		}


		#region ReviewFlow overrides

		public override string ReviewFlowName => "OpenSpace";

		/// <summary>
		/// Zones, flight mode, sub-reviews and cloning are all turned off for this flow.
		/// </summary>
		public override bool AllowDoZone => false;

		public override bool AllowFlightMode => false;

		public override bool AllowSubReview => false;

		public override bool AllowDoCloneReview => false;

		public override bool AllowDoCloneTemplate => false;

		/// <summary>
		/// Only the "OpenSpaceLocationTag" key is persisted, as an overridable review-type
		/// configuration. Any other keys are ignored. A null, empty or tagless dictionary is logged
		/// and nothing is saved.
		/// </summary>
		public override void SaveReviewFlowConfigurations(LoginContext loginContext, int reviewTypeId, IDictionary<string, string> configurations)
		{
			if (configurations == null || !configurations.Any())
			{
				Log.Warn("Configuration not set when saving OpenSpace review flow configurations");
				return;
			}

			if (!configurations.ContainsKey("OpenSpaceLocationTag"))
			{
				Log.Warn("Configuration not found when saving OpenSpace review flow configurations: " + "OpenSpaceLocationTag");
				return;
			}

			var configDto = new ConfigDTO
			{
				RefObjectId = reviewTypeId,
				RefObjectType = ObjectType.REVIEWTYPE.ToString(),
				EntryName = "OpenSpaceLocationTag",
				AllowOverride = true,
				StringParam1 = configurations["OpenSpaceLocationTag"]
			};

			BsManager.SetSingleConfiguration(loginContext, configDto);
		}

		/// <summary>
		/// An existing protection setting is never overwritten, only logged. Preparation is still
		/// queued for matching documents either way. A new setting gets an encrypted random
		/// password only when at least one restriction flag is on; otherwise it stores an empty
		/// string.
		/// </summary>
		public override void SaveDocumentAdvanceSettingsForReview(LoginContext loginContext, DocumentUploadInfoDTO documentUploadInfoDto)
		{
			var settingsLog = string.Format("[ReviewId={0},EntryName={1},RestrictWordEditingToTrackChanges={2},RestrictWordFormatting={3}]"
				, documentUploadInfoDto.ReviewId
				, "OpenSpaceDocumentProtection"
				, documentUploadInfoDto.RestrictWordEditingToTrackChanges
				, documentUploadInfoDto.RestrictWordFormatting);

			var settings = BsManager.GetSettings(loginContext, "Review", documentUploadInfoDto.ReviewId, "OpenSpaceDocumentProtection", false);

			if (settings == null)
			{
				DebugLog(null, "Saving " + "OpenSpaceDocumentProtection" + " setting " + settingsLog);

				var locationTag = GetLocationTag(loginContext, documentUploadInfoDto.ReviewTypeId);
				settings = new SettingsDTO
				{
					RefObjectType = "Review",
					RefObjectId = documentUploadInfoDto.ReviewId,
					EntryName = "OpenSpaceDocumentProtection",
					IntParam1 = documentUploadInfoDto.RestrictWordEditingToTrackChanges ? 1 : 0,
					IntParam2 = documentUploadInfoDto.RestrictWordFormatting ? 1 : 0,
					StringParam1 = (documentUploadInfoDto.RestrictWordEditingToTrackChanges || documentUploadInfoDto.RestrictWordFormatting) ? GetEncryptedPassword(locationTag) : string.Empty
				};

				BsManager.SaveSettings(loginContext, settings);
			}
			else
			{
				InfoLog(null, "OpenSpaceDocumentProtection" + " setting found " + settingsLog);
			}

			// Documents whose ConvertStatus is "N" are picked up here. That is the same value
			// GetDocumentPreparationInitialQueueStatus returns while no protection setting exists
			// for the review.
			var reviewDocuments = BsManager.ListReviewDocuments(loginContext, documentUploadInfoDto.ReviewId, false, true);

			// Force prepare document for all documents that already have a file uploaded
			foreach (var reviewDocument in reviewDocuments.Where(reviewDocuement =>
				reviewDocuement.DocumentDTO.ConvertStatus == "N"))
			{
				InfoLog(null, $"Queue prepare document {settingsLog}[DocumentId={reviewDocument.DocumentId}]");

				_openSpaceQueueManager.QueuePrepareDocument(reviewDocument.DocumentId, reviewDocument.ReviewId);
			}
		}

		/// <summary>
		/// A null review type yields an empty dictionary. Otherwise the single entry may hold null
		/// when no location tag is configured.
		/// </summary>
		public override IDictionary<string, string> GetReviewFlowConfigurations(LoginContext loginContext, int? reviewTypeId)
		{
			if (!reviewTypeId.HasValue)
			{
				return new Dictionary<string, string>();
			}

			var locationTag = GetLocationTag(loginContext, reviewTypeId);

			return new Dictionary<string, string>
			{
				{"OpenSpaceLocationTag", locationTag}
			};
		}

		/// <summary>
		/// Each known location tag becomes one option, marked selected when it equals the review
		/// type's current tag. A null tag list becomes an empty option list.
		/// </summary>
		public override IDictionary<string, IEnumerable<ReviewFlowSelectionSource>> GetReviewFlowCustomSelectionSources(LoginContext loginContext, int? reviewTypeId)
		{
			var locationTag = GetLocationTag(loginContext, reviewTypeId);

			return new Dictionary<string, IEnumerable<ReviewFlowSelectionSource>>
			{
				{
					"ConfigOpenSpaceLocationTagSource",
					BsManager.ListLocationTags()?.Select(x => new ReviewFlowSelectionSource
					{
						IsSelected = x == locationTag,
						Text = x,
						Value = x
					})
					??
					Enumerable.Empty<ReviewFlowSelectionSource>()
				}
			};
		}

		/// <summary>
		/// Returns "Q" once a protection setting exists for the review, else "N". The upload flag
		/// and format name do not affect the result.
		/// </summary>
		public override string GetDocumentPreparationInitialQueueStatus(LoginContext loginContext, int reviewId, string documentFormatName, bool hasFileContents)
		{
			var settings = BsManager.GetSettings(loginContext, "Review", reviewId, "OpenSpaceDocumentProtection", false);

			return settings != null
				? "Q"
				: "N";
		}

		public override IReviewDocumentPreparer GetReviewDocumentPreparer(string documentFormatName) => this;

		/// <summary>
		/// Because &amp;&amp; binds tighter than ||, OpenSpace handling runs when the new status is
		/// "T" or "C", or when moving from "C" to "P" or "O". For example, "C" to "P" is handled,
		/// while "P" to "O" only logs. The null loginContext check runs first, but reviewDto must
		/// not be null.
		/// </summary>
		public override void HandleReviewStatusChanged(LoginContext loginContext, ReviewDTO reviewDto, string initialStatus)
		{
			if (loginContext == null)
			{
				DebugLog(null, $"Cannot handle review status changed with null loginContext [ReviewId={reviewDto.ObjectId}, ReviewStatus={reviewDto.Status}]");
				return;
			}

			if (reviewDto.Status == "T"
				|| reviewDto.Status == "C"
				|| initialStatus == "C" && (reviewDto.Status == "P" || reviewDto.Status == "O"))
			{
				HandleReviewStatusChangedForOpenSpace(loginContext, reviewDto, initialStatus);
				return;
			}

			DebugLog(null, $"No special handling required [ReviewId={reviewDto.ObjectId}, ReviewStatus={reviewDto.Status}]");
		}

		/// <summary>
		/// Non-Word formats are returned untouched. Word content is wrapped in a stream, and the
		/// handler strips the restriction using the review's protection settings and the supplied
		/// decrypted password.
		/// </summary>
		public byte[] PrepareSaveNewDocument(LoginContext loginContext, IFileLogger flog, DocumentDTO documentDto, byte[] documentContent, string decryptedPassword)
		{
			var logInfo = string.Format("[reviewId:{0}, documentId:{1}, fileName:{2}, formatName:{3}]", documentDto.ReviewId, documentDto.ObjectId, documentDto.FileName, documentDto.FormatName);
			DebugLog(flog, logInfo);

			// Only handle Word documents.
			if (!FileFormatManager.IsMSWordBaseFileFormat(documentDto.FormatName))
			{
				DebugLog(flog, $"Skip preparation because it is not Word document {logInfo}");
				return documentContent;
			}

			var reviewProtectionSettings = GetReviewProtectionSettings(flog, loginContext, documentDto.ReviewId);

			using (var strm = new MemoryStream(documentContent))
			{
				return _documentHandler.RemoveDocumentRestriction(flog, strm, documentDto.FormatName, reviewProtectionSettings, decryptedPassword);
			}
		}

		/// <summary>
		/// Content is first passed through PrepareSaveNewDocument. It is then stored as the "new"
		/// variant with key "1", a lowercased extension and the document's modification count.
		/// GenerateCompareDocument later reads the variant back under the same key. A null result
		/// from preparation skips storage.
		/// </summary>
		private void SaveNewDocument(LoginContext loginContext, IFileLogger flog, DocumentDTO documentDto, byte[] documentContent, string decryptedPassword)
		{
			var documentDetails = $"reviewId:{documentDto.ReviewId}, documentId:{documentDto.ObjectId}, fileName:{documentDto.FileName}";
			DebugLog(flog, documentDetails);

			var content = PrepareSaveNewDocument(loginContext, flog, documentDto, documentContent, decryptedPassword);
			if (content == null)
			{
				InfoLog(flog, $"Skip saving new document as document content is null {documentDetails}");
				return;
			}

			using (var strm = new MemoryStream(content))
			{
				DebugLog(flog, $"Storing file {documentDetails}");

				BsManager.FileStore.StoreFile(
					documentDto.ObjectId, "new", "1", Path.GetExtension(documentDto.FileName)?.ToLower(CultureInfo.InvariantCulture), documentDto.ModificationCount, strm);

				InfoLog(flog, $"File stored successfully {documentDetails}");
			}
		}

		/// <summary>
		/// Without a login context the sysadmin context is used for the tag lookup. A missing tag
		/// throws before any OpenSpace deletion is attempted.
		/// </summary>
		public override void OnReviewDeleted(LoginContext loginContext, int reviewTypeId, int reviewId)
		{
			DebugLog(null, string.Format("[ReviewTypeId={0}, ReviewId={1}, LoginContext={2}]", reviewTypeId, reviewId, loginContext?.SubjectId));

			var locationTag = GetLocationTag(loginContext ?? BsManager.AuthenticationManager.GetSysadminLoginContext(), reviewTypeId);

			if (string.IsNullOrEmpty(locationTag))
				throw new TaraException($"Unable to get OpenSpace location for ReviewType {reviewTypeId}");

			DebugLog(null, $"Deleting OpenSpace [ReviewTypeId={reviewTypeId}, ReviewId={reviewId}, LoginContext={loginContext?.SubjectId}, Location={locationTag}]");

			_openSpacesManager.DeleteOpenSpace(locationTag, reviewId);

			InfoLog(null, $"Deleted OpenSpace [ReviewTypeId={reviewTypeId}, ReviewId={reviewId}, LoginContext={loginContext?.SubjectId}, Location={locationTag}]");
		}

		/// <summary>
		/// Only review ids above zero trigger a full OpenSpace sync, and sync errors are logged and
		/// rethrown. The documentId parameter is not used.
		/// </summary>
		public override void OnDocumentDeleted(int reviewId, int documentId)
		{
			var logInfo = string.Format("[ReviewId={0}]", reviewId);
			DebugLog(null, logInfo);

			if (reviewId > 0)
			{
				try
				{
					_openSpacesManager.Sync(reviewId);
				}
				catch (Exception ex)
				{
					ErrorLog(null, "Error when synchronizing review to OpenSpace " + logInfo, ex);
					throw;
				}
				
			}
			else
			{
				DebugLog(null, "Skip for invalid review Id " + logInfo);
			}
		}

		/// <summary>
		/// Reads the original-format content into memory and finds the matching document in the
		/// review's list. It then adds the protection restriction through PrepareOpenSpaceDocument
		/// and syncs the prepared bytes to OpenSpace under the document's file name.
		/// </summary>
		void IReviewDocumentPreparer.PrepareDocument(LoginContext loginContext, IFileLogger logger, int reviewId, int documentId)
		{
			var document = BsManager.ReviewManager.GetDocument((RdbTransaction)null, documentId);

			var logInfo = string.Format("[ReviewId={0}, DocumentId={1}, DocumentModificationCount={2}]", reviewId, documentId, document.ModificationCount);
			DebugLog(null, logInfo);

			using (var docContentStream = new MemoryStream())
			{
				DebugLog(logger, "Reading original file content " + logInfo);

				var marketupParams = new DocMarkUpParamsDTO
				{
					DocumentId = documentId,
					ReviewId = reviewId,
					OrigFormat = true,
					IsInOfflineMode = BsManager.IsInOfflineMode(),
					ModificationCount = document.ModificationCount,
					Vid = string.Empty,
				};
				BsManager.GetDocumentContents(loginContext, marketupParams, docContentStream);

				DebugLog(logger, "Retrieving PR document instance " + logInfo);

				var prDoc = BsManager.ListDocuments(loginContext, reviewId, false, true)
					.SingleOrDefault(x => x.ObjectId == documentId);

				DebugLog(logger, $"Executing OpenSpace document preparation filename = '{prDoc?.FileName}' " + logInfo);

				var stream = PrepareOpenSpaceDocument(loginContext, prDoc, docContentStream, logger);

				InfoLog(logger, $"Sync with OpenSpace filename = '{prDoc?.FileName}' " + logInfo);

				BsManager.OpenSpaceManager.Sync(reviewId, new FileContentDTO { FileName = prDoc?.FileName, Data = stream });
			}
		}

		/// <summary>
		/// Checks run in a fixed order, and the first failure throws a user exception: empty base
		/// name, disabled format, forbidden characters, full name over 128 characters, then
		/// duplicate. For example, " .docx" trims to an empty base name and fails the first check.
		/// </summary>
		public override void ValidateUploadedFile(LoginContext loginContext, int reviewId, string fileName)
		{
			var filename = Path.GetFileNameWithoutExtension(fileName)?.Trim() ?? string.Empty;

			if (string.IsNullOrEmpty(filename))
				throw new TaraUserException(TaraUserExceptionCode.OpenSpaceUploadFileNameCannotBeEmpty, BSResource.UploadEmptyFileNameMessage, fileName);

			if (!BsManager.IsFileFormatEnabledForUpload(loginContext, fileName))
			{
				throw new TaraUserException(TaraUserExceptionCode.OpenSpaceUploadFileNotSupported,
					BSResource.UploadDisabledFileFormatMessage, fileName);
			}

			var match = InvalidSharepointFileNameRegex.IsMatch(fileName);
			if (match)
			{
				throw new TaraUserException(TaraUserExceptionCode.OpenSpaceUploadInvalidFileName,
					BSResource.UploadInvalidFileNameMessage, fileName);
			}

			if (fileName.Length > 128)
				throw new TaraUserException(TaraUserExceptionCode.OpenSpaceUploadFileNameTooLong, BSResource.UploadTooLongFileNameMessage, fileName);

			var allDocuments = BsManager.ListDocuments(loginContext, reviewId, false, true);
			// Duplicate detection ignores case and surrounding whitespace, so "Plan.docx " clashes
			// with an existing "plan.docx".
			var dup = allDocuments.Any(doc => doc.FileName.ToLower(CultureInfo.InvariantCulture).Trim() == fileName.ToLower(CultureInfo.InvariantCulture).Trim());
			if (dup)
			{
				throw new TaraUserException(TaraUserExceptionCode.OpenSpaceUploadDuplicatedFileName,
					BSResource.UploadDuplicatedFileNameMessage, fileName);
			}
		}

		/// <summary>
		/// Only queues the sync, so OpenSpace participants update later, outside this call.
		/// </summary>
		public override void OnParticipantsUpdated(int reviewId)
		{
			InfoLog(null, $"Queue Sync OpenSpace task [ReviewId={reviewId}]");
			_openSpaceQueueManager.QueueSyncOpenSpaceDetails(reviewId);
		}

		public override string ReviewParticipantsDefaultRole => "Author";

		/// <summary>
		/// A new array is returned on every access, so callers may modify it without affecting
		/// later reads.
		/// </summary>
		public override string[] ReviewParticipantsInitialRoles => new[]
		{
			"Author"
		};

		public override string[] ReviewParticipantsRestrictedRoles => new[]
		{
			"Author",
			"Author-Contributor"
		};

		/// <summary>
		/// Returns "Author" when the supplied list holds a role matching "Author" under
		/// EqualsForInvariantCulture with the flags shown, and an empty string otherwise. reviewId
		/// is not consulted.
		/// </summary>
		public override string GetValidatedParticipantsDefaultRole(LoginContext loginContext, int reviewId, string[] roleList)
		{
			return roleList.Any(p => p.EqualsForInvariantCulture("Author", true, true, true))
				? "Author"
				: string.Empty;
		}

		/// <summary>
		/// Copies the stored protection flags back onto the upload DTO. Any positive IntParam
		/// counts as enabled. Without a setting, only HasOpenSpaceDocumentProtectionSettings is
		/// set, to false.
		/// </summary>
		public override void UpdateDocumentUploadInfoDto(LoginContext loginContext, DocumentUploadInfoDTO documentUploadInfoDto)
		{
			var openSpaceDocumentProtectionSettings = BsManager.GetSettings(loginContext, "Review", documentUploadInfoDto.ReviewId, "OpenSpaceDocumentProtection", false);
			documentUploadInfoDto.HasOpenSpaceDocumentProtectionSettings = openSpaceDocumentProtectionSettings != null;
			if (openSpaceDocumentProtectionSettings == null) return;

			documentUploadInfoDto.RestrictWordEditingToTrackChanges = openSpaceDocumentProtectionSettings.IntParam1 > 0;
			documentUploadInfoDto.RestrictWordFormatting = openSpaceDocumentProtectionSettings.IntParam2 > 0;
		}

		/// <summary>
		/// A transfer while the review is in status "T" skips the participant sync. Every other
		/// status queues it.
		/// </summary>
		public override void OnTransferOwnership(string reviewStatus, int reviewId)
		{
			if (reviewStatus != "T")
			{
				// Queue for OpenSpace reviewers synchronization
				OnParticipantsUpdated(reviewId);
			}
		}
		#endregion

		/// <summary>
		/// Decryption must use the same location-tag key and the same SaltBytes that
		/// GetEncryptedPassword used. Changing the review type's tag or its key makes stored
		/// passwords undecryptable.
		/// </summary>
		public virtual string GetDecryptedWordProtectionPassword(LoginContext loginContext, int reviewTypeId, string encryptedPassword)
		{
			var locationTag = GetLocationTag(loginContext, reviewTypeId);
			var passwordKey = GetWordProtectionPasswordEncryptionKey(locationTag);

			return CryptoAes256.Decrypt(encryptedPassword, passwordKey, SaltBytes);
		}

		/// <summary>
		/// Returns null when no setting exists, when its password is empty, or when neither flag
		/// equals exactly 1. A review saved with both restrictions off therefore has no password.
		/// </summary>
		public override string GetDecryptedWordProtectionPassword(LoginContext loginContext, int reviewId)
		{
			var review = BsManager.GetReview(loginContext, reviewId);
			var setting = BsManager.GetSettings(loginContext, "Review", reviewId, "OpenSpaceDocumentProtection", false);
			if (string.IsNullOrEmpty(setting?.StringParam1) ||
				(setting.IntParam1 != 1 && setting.IntParam2 != 1))
			{
				DebugLog(null, $"OpenSpace Document Protection setting not found [ReviewId={reviewId}]");
				return null;
			}

			return GetDecryptedWordProtectionPassword(loginContext, review.ReviewTypeId, setting.StringParam1);
		}

		/// <summary>
		/// The original bytes are returned unchanged for a null document, a non-Word format, or a
		/// review without protection settings. Otherwise the password is decrypted via the review
		/// type and the handler adds the restriction. fileLogger is dereferenced for logging, so it
		/// must not be null.
		/// </summary>
		public byte[] PrepareOpenSpaceDocument(LoginContext loginContext, DocumentDTO document, Stream originalFileStream, IFileLogger fileLogger)
		{
			var logInfo = $"[ReviewId={document?.ReviewId}, DocumentId={document?.ObjectId}, FormatName={document?.FormatName}, DirectoryName:{fileLogger.DirectoryName}]";
			InfoLog(fileLogger, logInfo);

			// Only handle Word documents.
			if (document == null || !FileFormatManager.IsMSWordBaseFileFormat(document.FormatName))
			{
				InfoLog(fileLogger, $"Skip preparation for non Word document {logInfo}");
				return Selnomex.Tara.Common.Utils.StreamToByteArray(originalFileStream);
			}

			var reviewProtectionSettings = GetReviewProtectionSettings(null, loginContext, document.ReviewId);
			if (!reviewProtectionSettings.IsSet)
			{
				DebugLog(fileLogger, $"Skip preparation, OpenSpace Document Protection settings not found {logInfo}");
				return Selnomex.Tara.Common.Utils.StreamToByteArray(originalFileStream);
			}

			var review = BsManager.ReviewManager.GetReview(loginContext, document.ReviewId);
			var password = GetDecryptedWordProtectionPassword(loginContext, review.ReviewTypeId, reviewProtectionSettings.EncryptedPassword);

			DebugLog(fileLogger, $"Adding document restriction {logInfo}");

			return _documentHandler.AddDocumentRestriction(fileLogger, originalFileStream, document.FormatName, reviewProtectionSettings, password);
		}

		/// <summary>
		/// Yields null both when no review type is given and when the configuration entry or its
		/// StringParam1 is missing.
		/// </summary>
		private string GetLocationTag(LoginContext loginContext, int? reviewTypeId)
		{
			return reviewTypeId.HasValue
				? BsManager.GetConfiguration(loginContext, ObjectType.REVIEWTYPE, reviewTypeId.Value, "OpenSpaceLocationTag")?.StringParam1
				: null;
		}

		/// <summary>
		/// This flow never contributes reviews for offline use.
		/// </summary>
		public override IEnumerable<ReviewDTO> GetOfflineReview(LoginContext loginContext, ReviewDTO reviewDto, IDictionary<int, bool> workgroupHasFlightModeLicenseCache = null) => Enumerable.Empty<ReviewDTO>();

		/// <summary>
		/// A random GUID's 32 hex digits, left after the four dashes are removed from its
		/// 36-character text, are cut to the first 15. That string is the password, encrypted with
		/// the location tag's key.
		/// </summary>
		private string GetEncryptedPassword(string locationTag)
		{
			var passwordKey = GetWordProtectionPasswordEncryptionKey(locationTag);
			var newPassword = new CryptoRandom().GetGuid().ToString().Replace("-", "");
			newPassword = newPassword.Length > 15 ? newPassword.Substring(0, 15) : newPassword;

			return CryptoAes256.Encrypt(newPassword, passwordKey, SaltBytes);
		}

		/// <summary>
		/// Any failure to read the key is wrapped in a TaraException naming the location tag. The
		/// original exception is kept as the inner exception.
		/// </summary>
		private string GetWordProtectionPasswordEncryptionKey(string locationTag)
		{
			try
			{
				return BsManager.OpenSpaceManager.GetWordProtectionPasswordEncryptionKey(locationTag);
			}
			catch (Exception ex)
			{
				throw new TaraException("WordPretectionPasswordEncryptionKey for Word protection not set correctly for " + locationTag, ex);
			}
		}

		/// <summary>
		/// Wraps whatever setting is found, including null. Callers test IsSet instead of null.
		/// </summary>
		private OpenSpaceDocumentProtectionSettings GetReviewProtectionSettings(IFileLogger flog, LoginContext loginContext, int reviewId)
		{
			DebugLog(flog, string.Format("[reviewId:{0}", reviewId));
			var setting = BsManager.GetSettings(loginContext, "Review", reviewId, "OpenSpaceDocumentProtection", false);

			return new OpenSpaceDocumentProtectionSettings(setting);
		}

		/// <summary>
		/// Runs as sysadmin. Both the "orig" and "new" variants are copied into tempDir, named from
		/// the document id; for id 42 and "Spec.docx" that gives "42.orig.docx" and "42.new.docx".
		/// A local MSWord.Diff conversion then produces the compare file, which is stored as the
		/// "compare" variant.
		/// </summary>
		public override void GenerateCompareDocument(int documentId, string tempDir, IFileLogger flog)
		{
			var logInfo = $"[DocumentId={documentId}, TempDir:{tempDir}]";
			InfoLog(flog, $"GenerateCompareDocument start: {logInfo}");

			var loginContext = BsManager.AuthenticationManager.GetSysadminLoginContext();
			var docDto = BsManager.ReviewManager.GetDocument(loginContext, documentId);

			// diff file should be saved as docx
			var doc = new XmlDocument();
			// The conversion options element is passed to PerformFileConversion and asks for the
			// diff result in docx form.
			var outputArgsEl = doc.CreateElement("conversionOptions");
			outputArgsEl.SetAttribute("saveAsDocx", true.ToString());

			try
			{
				var origFileName = $"{documentId}.{"orig"}{Path.GetExtension(docDto.FileName)}";
				var origFilePath = Path.Combine(tempDir, origFileName);
				DebugLog(flog, $"origFilePath:{origFilePath}");

				using (var s = _ioHelper.OpenFile(origFilePath, FileMode.Create))
				{
					// Copy orig file
					DebugLog(flog, $"Copy orig file to temp folder. {logInfo}");
					BsManager.FileStore.GetFile(documentId, "orig", "1", docDto.ModificationCount, s);
				}

				var newFileName = $"{documentId}.{"new"}{Path.GetExtension(docDto.FileName)}";
				var newFilePath = Path.Combine(tempDir, newFileName);
				DebugLog(flog, $"newFilePath:{newFilePath}");

				using (var s = _ioHelper.OpenFile(newFilePath, FileMode.Create))
				{
					// Copy new file
					DebugLog(flog, $"Copy new file to temp folder. {logInfo}");
					BsManager.FileStore.GetFile(documentId, "new", "1", docDto.ModificationCount, s);
				}

				// MSWord.Diff will be executed locally.
				DebugLog(flog, $"PerformFileConversion {logInfo}");
				var resultFiles = BsManager.FileConversionManager.PerformFileConversion(flog, "MSWord.Diff",
					tempDir, // Specifying local directory path instead of null to make it run locally.
					new[]
					{
						new FileParameter((string)null, newFileName),
						new FileParameter((string)null, origFileName),
					}, outputArgsEl);

				// When the conversion returns null, the orig file name is used, so the stored
				// compare variant is then the original file.
				var compareFilePath = Path.Combine(tempDir, resultFiles?[0].FileName ?? origFileName);
				DebugLog(flog, $"compareFilePath:{compareFilePath}");

				using (var s = _ioHelper.OpenFile(compareFilePath, FileMode.Open))
				{
					DebugLog(flog, $"Save compare document to file store. {logInfo}");
					BsManager.FileStore.StoreFile(documentId, "compare", "1", Path.GetExtension(compareFilePath), docDto.ModificationCount, s);
				}

				InfoLog(flog, $"GenerateCompareDocument end: {logInfo}");
			}
			catch (Exception e)
			{
				InfoLog(flog, $"GenerateCompareDocument Exception: {e.Message}{Environment.NewLine}{e.StackTrace}");
				throw;
			}
		}

		#region Private Helper functions

		/// <summary>
		/// Every message is prefixed with the calling member's name and written to the global log.
		/// It is also written to the file logger when one is given.
		/// </summary>
		private static void DebugLog(IFileLogger flog, string message, [CallerMemberName] string caller = null)
		{
			var logMessage = caller + ": " + message;
			Log.Debug(logMessage);
			flog?.Log(logMessage);
		}

		private static void InfoLog(IFileLogger flog, string message, [CallerMemberName] string caller = null)
		{
			var logMessage = caller + ": " + message;
			Log.Info(logMessage);
			flog?.Log(logMessage);
		}

		/// <summary>
		/// The global log receives the exception as a separate argument, while the file log gets it
		/// appended to the message text.
		/// </summary>
		private static void ErrorLog(IFileLogger flog, string message, Exception exception, [CallerMemberName] string caller = null)
		{
			var logMessage = caller + ": " + message;
			Log.Error(logMessage, exception);
			flog?.Log(caller + ": " + message + ": " + exception);
		}

		/// <summary>
		/// Every handled status change first syncs the whole review. Only status "T" continues to
		/// download, store and delete. On any failure in status "T", the review is set back before
		/// the exception is rethrown. The working directory is deleted in every case.
		/// </summary>
		private void HandleReviewStatusChangedForOpenSpace(LoginContext loginContext, ReviewDTO reviewDto, string initialReviewStatus)
		{
			var reviewId = reviewDto.ObjectId;

			var workingDir = BsManager.GetTempFilename("review" + reviewId, "dir");
			var logDir = BsManager.AppDir + "/data/log";
			var flog = new FileLogger(workingDir, $"{reviewId}_Log", logDir);

			var logInfo = $"[ReviewId={reviewId}, ReviewStatus={reviewDto.Status}, WorkingDir={flog.DirectoryName}]";
			DebugLog(flog, logInfo);

			try
			{
				InfoLog(flog, $"Sync to OpenSpace {logInfo}");
				_openSpacesManager.Sync(reviewId);

				if (reviewDto.Status != "T")
				{
					return;
				}

				HandleReviewCompletedForOpenSpace(loginContext, reviewDto, flog);
			}
			catch (Exception ex)
			{
				ErrorLog(flog, "Error when completing review for OpenSpace " + logInfo, ex);

				if (reviewDto.Status == "T")
				{
					InfoLog(flog, $"ReviewFlow failed to handle review status changed [ReviewFlow={reviewDto.ReviewFlow}, ReviewId={reviewDto.ObjectId}, FromStatus={initialReviewStatus}, ToStatus={reviewDto.Status}]");
					ReverseReviewBackToInitialStatus(loginContext, reviewDto.ObjectId, initialReviewStatus, flog);
				}

				throw;
			}
			finally
			{
				DebugLog(flog, "Deleting working directory " + logInfo);
				Selnomex.Tara.Common.Utils.DeleteDirectorySilent(workingDir);
			}
		}

		/// <summary>
		/// The logger's directory is created first. Each document is downloaded and saved before
		/// the OpenSpace location is deleted, so content is fetched while it still exists. A null
		/// download throws, leaving documents saved earlier in place and the location undeleted.
		/// Compare generation is queued only for Word formats, after deletion.
		/// </summary>
		private void HandleReviewCompletedForOpenSpace(LoginContext loginContext, ReviewDTO reviewDto, IFileLogger flog)
		{
			var reviewId = reviewDto.ObjectId;

			var logInfo = $"[ReviewId={reviewId}, ReviewStatus={reviewDto.Status}, WorkingDir={flog.DirectoryName}]";
			DebugLog(flog, $"Creating working directory {logInfo}");
			_ioHelper.CreateDirectory(flog.DirectoryName);

			DebugLog(flog, $"Getting decrypted document protection password {logInfo}");
			var password = GetDecryptedWordProtectionPassword(loginContext, reviewId);

			var openSpaceDocuments = BsManager.ListDocuments(loginContext, reviewId, false, true) ?? new DocumentDTO[0];
			InfoLog(flog, $"Documents to download = {openSpaceDocuments.Length} {logInfo}");

			foreach (var document in openSpaceDocuments)
			{
				var docLogInfo = $"[DocumentId={document.ObjectId}, Filename={document.FileName}, FormatName={document.FormatName}]";

				InfoLog(flog, $"Downloading document {logInfo}{docLogInfo}");
				var content = _openSpacesManager.DownloadDocument(document.ReviewId, document.ObjectId);

				if (content == null)
				{
					throw new TaraException("Unable to get document content from OpenSpace. " + logInfo + docLogInfo);
				}

				DebugLog(flog, $"Saving new document {logInfo}{docLogInfo}");
				SaveNewDocument(loginContext, flog, document, content, password);
			}

			var locationTag = GetLocationTag(loginContext, reviewDto.ReviewTypeId);
			InfoLog(flog, $"Deleting OpenSpace location = {locationTag} {logInfo}");
			_openSpacesManager.DeleteOpenSpace(locationTag, reviewId);
			InfoLog(flog, $"Deleted OpenSpace location = {locationTag} {logInfo}");

			// Update compare document generation
			foreach (var document in openSpaceDocuments.Where(d => FileFormatManager.IsMSWordBaseFileFormat(d.FormatName)))
			{
				DebugLog(flog, $"Adding compare document queue entry {logInfo}[DocumentId={document.ObjectId}, Filename={document.FileName}, FormatName={document.FormatName}]");
				_openSpaceQueueManager.QueueOpenSpaceCompareDocument(document.ObjectId);
			}
		}

		/// <summary>
		/// An initial status of "C" is reverted to "P"; any other status is restored as it was. The
		/// save runs as sysadmin in its own transaction, which is closed in finally whether the
		/// commit succeeds or fails.
		/// </summary>
		private void ReverseReviewBackToInitialStatus(LoginContext loginContext, int reviewId,
			string initialReviewStatus, IFileLogger flog)
		{
			var review = BsManager.GetReview(loginContext, reviewId);
			var targetReviewStatus = initialReviewStatus == "C"
				? "P"
				: initialReviewStatus;

			InfoLog(flog, $"Reversing review status [ReviewId={reviewId}, CurrentStatus={review.Status}, TargetStatus={targetReviewStatus}]");

			var sysadminLoginContext = BsManager.AuthenticationManager.GetSysadminLoginContext();
			var transaction = BsManager.RdbManager.GetTransaction(sysadminLoginContext);
			try
			{
				review.Status = targetReviewStatus;
				BsManager.ReviewManager.SaveReview(transaction, sysadminLoginContext, review, true);
				BsManager.RdbManager.CommitTransaction(transaction);

				InfoLog(flog, $"Review status reversed [ReviewId={reviewId}]");
			}
			catch (Exception ex)
			{
				ErrorLog(flog, $"Error when saving review [ReviewId={reviewId}, LoginContext={loginContext?.SubjectId}]", ex);

				throw;
			}
			finally
			{
				BsManager.RdbManager.CloseTransaction(transaction);
			}
		}

		/// <summary>
		/// A configured "ParticipantDefaultRole" for the given object wins. Otherwise the flow
		/// default "Author" is returned.
		/// </summary>
		public override string GetParticipantsDefaultRole(LoginContext loginContext, ObjectType objectType, int refObjectId)
		{
			var configDto = BsManager.GetConfiguration(loginContext, objectType, refObjectId, "ParticipantDefaultRole");
			return configDto?.StringParam1 ?? ReviewParticipantsDefaultRole;
		}

		/// <summary>
		/// Distribution entries are limited to the "Author" role, matching the roles this flow
		/// allows.
		/// </summary>
		public override DistEntryDTO[] GetListOfDistributionEntries(LoginContext loginContext, int distributionId, int reviewId, int workgroupId, bool includeInactiveUser)
		{
			return BsManager.ListDistEntriesByRefObject(loginContext, distributionId, ObjectType.REVIEW, reviewId,
				includeInactiveUser, workgroupId, "Author");
		}

		/// <summary>
		/// Uses the caller's own workgroup, so loginContext must not be null.
		/// </summary>
		public override DistEntryDTO[] GetListOfDistributionEntries(LoginContext loginContext, string searchText, int reviewId)
		{
			return BsManager.ListDistEntriesByRefObject(loginContext, searchText, ObjectType.REVIEW, reviewId,
				loginContext.WorkgroupId, "Author");
		}

		public override string GetRoleFilter() => "Author";
		#endregion
	}
}
