/*
 * Part of the business-service facade, covering review, document, participant, configuration and
 * open-space calls. Most members check the caller's login context and then pass the call to a
 * manager held in a field, such as the review, config, open-space or review-flow manager, or the
 * file store. A few members do the work here: LoadColorSetting fills the colour fields from an XML
 * file, with per-group defaults. RdbPostCommit runs after a database commit and goes through the
 * commit's context list to poke the queue, raise events, run deferred actions and notify the
 * review-flow manager. GetServerVersion builds a version string from assembly attributes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Web;
using System.Xml;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.BusinessServices.Events;
using Selnomex.Tara.Common;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.FileStorage;
using Selnomex.Tara.BusinessServices.FileConversion;
using static Selnomex.Tara.BSInterface.Folders;
using Selnomex.Tara.Shared;
using static Selnomex.Tara.BSInterface.EmailQueues;
using static Selnomex.Tara.BSInterface.SystemSettings;
using static Selnomex.Tara.BSInterface.Subscription;
using static Selnomex.Tara.BSInterface.CommentsHistory;
using static Selnomex.Tara.BSInterface.CommentsLike;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.EditVersions;
using static Selnomex.Tara.BSInterface.Bookmarks;
using static Selnomex.Tara.BSInterface.ReviewTypes;
using static Selnomex.Tara.BSInterface.ControlSets;
using System.Web.UI;
using System.Web.UI.WebControls;
using static Selnomex.Tara.BSInterface.LogFileManagement;
using static Selnomex.Tara.BSInterface.ReviewMetrics;
using Selnomex.Tara.ServerJsRunner;
using static Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource;
using static Selnomex.Tara.Common.TaraUserExceptionCode;
using TaraResources = Selnomex.Tara.BusinessServices.App_GlobalResources.BSResource;
using Selnomex.Tara.BusinessServices.OpenSpaces;
using static Selnomex.Tara.BSInterface.Paragraphs;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using log4net;

namespace Selnomex.Tara.BusinessServices
{

    /// <summary>
    /// Implementation of BusinessService interfaces.
    /// </summary>
    /// Business services provides the interface for Presentation tier to communicate
    /// with Business tier.
    ///
    /// Business services interface will ONLY accept and return Data Transfer Objects;
    /// all parameters of methods are excluded from this rule. A thin layer of codes
    /// will be required to convert the domains (DAO and exposed DTO) and delegate the
    /// request to Business logics.
    public partial class BSManager :
        BSInterface.BSInterface,
        Authentication.Methods,
        ServerInfo.Methods,
        StatusCodes.Methods,
        Subjects.Methods,
        Workgroups.Methods,
        Authorization.Methods,
        Reviews.Methods,
        Documents.Methods,
        Participants.Methods,
        BSInterface.Delegate.Methods,
        DistLists.Methods,
        BSInterface.Feedback.Methods,
        Comments.Methods,
        Folders.Methods,
        TrustedClients.Methods,
        EmailQueues.Methods,
        SystemSettings.Methods,
        UserTypes.Methods,
        Subscription.Methods,
        SystemConnector.Methods,
        Reports.Methods,
        CommentsHistory.Methods,
        CommentsLike.Methods,
        Selnomex.Tara.BSInterface.Edits.Methods,
        Selnomex.Tara.BSInterface.EditVersions.Methods,
        Selnomex.Tara.BSInterface.Bookmarks.Methods,
        Selnomex.Tara.BSInterface.Cultures.Methods,
        Selnomex.Tara.BSInterface.BSResources.Methods,
        Selnomex.Tara.BSInterface.Events.Events,
        Selnomex.Tara.BSInterface.Archive.Methods,
        Selnomex.Tara.BSInterface.Configs.Methods,
        Selnomex.Tara.BSInterface.ReviewTypes.Methods,
        Selnomex.Tara.BSInterface.ControlSets.Methods,
        Selnomex.Tara.BSInterface.LicenseFiles.Methods,
        Selnomex.Tara.BSInterface.ReviewFlows.Methods,
        Selnomex.Tara.BSInterface.OpenSpaces.Methods,
        Selnomex.Tara.BSInterface.LogFileManagement.Methods,
        Selnomex.Tara.BSInterface.ReviewMetrics.Methods,
        Selnomex.Tara.BSInterface.Paragraphs.Methods,
        IBusinessServiceRuntime
    {
        // Fills the seven colour fields from colorCode.xml. Each of the three setting elements is
        // handled on its own: a missing element gives that group its fixed defaults. A present
        // element must carry every attribute read below, because a missing attribute indexes to
        // null and reading .Value on it throws.
        public void LoadColorSetting()
        {            
            XmlDocument xmlDoc = new XmlDocument();
            // A missing file or malformed XML throws here, before any colour field is assigned.
            xmlDoc.Load(AppDir + "/Config/Resources/colorCode.xml");

            // The path is evaluated from the document node, so the root element must be
            // configuration. If several elements match, the first one wins.
            XmlNode nodeHighlight = xmlDoc.SelectSingleNode("configuration/settings/highlightParagraphColor");

            if(nodeHighlight != null)
            {
                _HighlightColor_Conflict = nodeHighlight.Attributes["conflict"].Value.ToString();
                _HighlightColor_Normal = nodeHighlight.Attributes["normal"].Value.ToString();
            } else
            {
                _HighlightColor_Conflict = "pink";
                _HighlightColor_Normal = "yellow";
            }

            // The edit-zone group reads three attributes, and the highlight groups read two and
            // one. Each group falls back independently of the others.
            XmlNode nodeEditZone = xmlDoc.SelectSingleNode("configuration/settings/editZoneColor");

            if (nodeEditZone != null)
            {
                _EditZoneColor_InProgress = nodeEditZone.Attributes["inProgress"].Value;
                _EditZoneColor_OwnerContributor = nodeEditZone.Attributes["ownerContributor"].Value;
                _EditZoneColor_OtherContributor = nodeEditZone.Attributes["otherContributor"].Value;
            }
            else
            {
                _EditZoneColor_InProgress = "#f78181";
                _EditZoneColor_OwnerContributor = "#98fb98";
                _EditZoneColor_OtherContributor = "#d3d3d3";
            }

            XmlNode nodeHighlightZone = xmlDoc.SelectSingleNode("configuration/settings/highlightZoneColor");

            // Only the temporary attribute is read from this element.
            if (nodeHighlightZone != null)
                _HighlightZoneColor = nodeHighlightZone.Attributes["temporary"].Value.ToString();
            else
                _HighlightZoneColor = "#0000FF";
        }

        // Stores nothing here; both accessors go straight to the file conversion manager, so that
        // manager must be assigned before this property is used.
        public bool PerformFileConversionsInProcess
        {
            get { return this._fileConversionMgr.PerformFileConversionsInProcess; }
            set { this._fileConversionMgr.PerformFileConversionsInProcess = value; }
        }

        public StatusCodeCache StatusCodes { get { return this._statusCodeCache; } }

        public virtual Permissions.IPermissionSetCache PermissionSets { get { return this._permissionSetCache; } }

        // NodeVersionChecker logs the detected Node.js version through this class's logger. The
        // first item of the returned tuple is the health flag, and false stops startup with a
        // plain Exception.
        private void CheckNodeJsVersion()
        {
            var checker = new NodeVersionChecker();
            var isHealthy = checker.LogVersion(log);
            if (isHealthy.Item1 == false)
            {
                throw new Exception("Missing Node.js.");
            }
        }

        // The name is placed under TempDir. CreateTempDir is the method here that makes sure that
        // folder exists.
        public virtual string GetTempFilename(string prefix, string fileExtension)
        {
            return Utils.GetTempFilename(this.TempDir, prefix, fileExtension);
        }


        // Directory.CreateDirectory also creates missing parent folders and does nothing when the
        // folder already exists, so the Exists check only saves a call.
        public virtual void CreateTempDir()
        {
            // make sure temp directory exists
            if (!Directory.Exists(TempDir))
            {
                Directory.CreateDirectory(TempDir);
            }
        }

        // A rooted path is returned unchanged. Any other path is appended to _appDir with a
        // forward slash, so "Config/x.xml" becomes _appDir + "/Config/x.xml". Path.IsPathRooted
        // also counts a path starting with a backslash as rooted.
        public virtual string ResolvePathInConfig(string pathName)
        {
            return System.IO.Path.IsPathRooted(pathName) ? pathName : (_appDir + '/' + pathName);
        }

        // Settable at any time. While it is null, LogEvent writes only to log4net.
        public EventLog EventLog { get { return _eventLog; } set { _eventLog = value; } }
        // Writes to the Windows event log only when one is attached, then always writes to log4net
        // with a "LogEvent: " prefix. Error maps to Error and Warning maps to Warn; every other
        // entry type, including the audit types, goes to Info.
        public virtual void LogEvent(string message, System.Diagnostics.EventLogEntryType type)
        {
            if (_eventLog != null)
            {
                Utils.WriteEventLog(_eventLog, message, type);
            }

            string formattedMessage = "LogEvent: " + message;
            if(type == EventLogEntryType.Error)
            {
                log.Error(formattedMessage);
            }
            else if( type == EventLogEntryType.Warning)
            {
                log.Warn(formattedMessage);
            } else
            {
                log.Info(formattedMessage);
            }
        }

        // contextData is a mixed list collected during a transaction, and each step picks its
        // items by value or by type. The order is queue poke, then events, then deferred actions,
        // then review-flow notices. An exception in any step stops the steps after it. contextData
        // must not be null.
        public void RdbPostCommit(IList<object> contextData)
        {
            // Contains compares by Equals, so any number of "Poke" entries still causes a single
            // Poke call.
            if (contextData.Contains("Poke"))
            {
                log.Debug("RdbPostCommit poke");
                QueueManager.Poke();
            }

            RaiseEvents(contextData);

            // Work put off until the commit, such as removing a deleted document's files.
            foreach (Action afterCommit in contextData.OfType<Action>().ToList())
            {
                afterCommit();
            }

            // When no review-flow manager is set, both notifications are skipped. The
            // deleted-review list is passed even when it is empty.
            _reviewFlowManager?.OnReviewDeleted(contextData.OfType<ReviewDeletedEventArgs>().ToList());
            // Only status events whose old and new status differ are forwarded; an event with
            // equal statuses is dropped. The login context is the first one found in the list, or
            // null if the list has none.
            _reviewFlowManager?.OnReviewStatusChanged(contextData.OfType<LoginContext>().FirstOrDefault(), contextData.OfType<ReviewEventArgs>().Where(x => x.OldStatus != x.NewStatus).ToList());
        }

        // The three template-publishing calls validate the caller and then defer entirely to the
        // review manager.
        public bool PublishTemplateDocument(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.PublishTemplateDocument(loginContext, documentId);
        }

        public bool IsTemplateDocumentPublished(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.IsTemplateDocumentPublished(loginContext, documentId);
        }

        public bool UndoPublishTemplateDocument(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.UndoPublishTemplateDocument(loginContext, documentId);
        }

        #region configs.Methods interface

        public List<ConfigCategory> GetConfigCategory(LoginContext loginContext)
        {            
            // Every configuration member uses the three-argument validation form before touching
            // the config manager.
            ValidateLoginContext(loginContext, true, true);
            return _configMgr.GetConfigCategory(loginContext);
        }

        public ConfigObjectTypes GetConfigKeysForWorkgroup(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true, true);
            // The config manager may return several key sets; only the first is used, and the
            // result is null when it returns none.
            return _configMgr.GetConfigKeys(Selnomex.Tara.BSInterface.Configs.ObjectType.WORKGROUP).FirstOrDefault();
        }

        public Selnomex.Tara.BSInterface.ConfigObjectTypes GetConfigKeysForUserType(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true, true);
            return _configMgr.GetConfigKeys(Selnomex.Tara.BSInterface.Configs.ObjectType.USERTYPE).FirstOrDefault();
        }

        public Selnomex.Tara.BSInterface.ConfigObjectTypes GetConfigKeysForReviewType(LoginContext loginContext, int reviewTypeId)
        {
            ValidateLoginContext(loginContext, true, true);
            // The keys depend on the review type's flow name, not on the type id. The review type
            // is loaded first only to read that name.
            Selnomex.Tara.BSInterface.DTOs.ReviewTypeDTO reviewType = GetReviewType(loginContext, reviewTypeId);
            return _configMgr.GetConfigKeysForReviewType(reviewType.ReviewFlow).FirstOrDefault();
        }

        public Selnomex.Tara.BSInterface.DTOs.ConfigDTO GetSingleConfiguration(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _configMgr.GetSingleConfiguration(loginContext, objectId);
        }

        public Selnomex.Tara.BSInterface.DTOs.ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName, bool returnNewIfNone)
        {
            ValidateLoginContext(loginContext, true, true);
            Selnomex.Tara.BSInterface.DTOs.ConfigDTO dto = _configMgr.GetSingleConfiguration(loginContext, refObjectType, refObjectId, entryName);
            // When nothing is stored and returnNewIfNone is set, the result is a new DTO holding
            // only the three lookup values, with every other field left at its default. This
            // method does not save it.
            if(dto == null && returnNewIfNone)
            {
                dto = new BSInterface.DTOs.ConfigDTO
                {
                    RefObjectType = refObjectType,
                    EntryName = entryName,
                    RefObjectId = refObjectId
                };
            }

            return dto;
        }

        public Selnomex.Tara.BSInterface.DTOs.ConfigDTO GetSingleConfiguration(LoginContext loginContext, string refObjectType, int refObjectId, string entryName)
        {
            // With this overload a missing entry comes back as null.
            return GetSingleConfiguration(loginContext, refObjectType, refObjectId, entryName, false);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.ConfigDTO SetSingleConfiguration(LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.ConfigDTO configurationDTO)
        {
            ValidateLoginContext(loginContext, true, true);
            return _configMgr.SetSingleConfiguration(loginContext, configurationDTO);
        }

        public Selnomex.Tara.BSInterface.DTOs.ConfigDTO[] GetListOfConfiguration(LoginContext loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType objectType, int refObjectId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _configMgr.GetListOfConfiguration(loginContext, objectType, refObjectId);
        }

        // Opens its own transaction. The commit runs whenever the copy returns, even when it
        // returns false. An exception skips the commit and propagates after the finally block
        // closes the transaction.
        public bool CopyListOfConfiguration(LoginContext loginContext, Selnomex.Tara.BSInterface.Configs.ObjectType objectType, int sourceRefObjectId, int targetRefObjectId)
        {
            ValidateLoginContext(loginContext, true, true);
            bool result = false;
            RdbTransaction trans = _rdbManager.GetTransaction(loginContext);
            try
            {
                result = _configMgr.CopyListOfConfiguration(loginContext, trans, objectType, sourceRefObjectId, targetRefObjectId);
                _rdbManager.CommitTransaction(trans);
            }
            finally
            {
                _rdbManager.CloseTransaction(trans);
            }
            return result;
        }

        public bool DeleteSingleConfiguration(LoginContext loginContext, int objectId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _configMgr.DeleteSingleConfiguration(loginContext, objectId);
        }

        // Uses the caller's transaction and neither commits nor closes it, so the caller keeps
        // ownership of that transaction.
        public bool DeleteListOfConfiguration(LoginContext loginContext, RdbTransaction trans, Selnomex.Tara.BSInterface.Configs.ObjectType objectType, int refObjectId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _configMgr.DeleteListOfConfiguration(loginContext, trans, objectType, refObjectId);
        }

        #endregion


        #region Open Space
        // Every open-space member below reaches the manager through a null-conditional call.
        // Without a manager they return false, an empty list, nothing or null instead of throwing.
        public virtual Tara.BusinessServices.OpenSpaces.IOpenSpacesManager OpenSpaceManager { get; }

        public bool AreOpenSpaceLocationsConfigured()
        { 
            return this.OpenSpaceManager?.AreOpenSpaceLocationsConfigured() ?? false; 
        }

        public virtual IReadOnlyList<string> ListLocationTags()
        {
            return this.OpenSpaceManager?.ListLocationTags() ?? new string[] {  };
        }

        public void DeleteOpenSpace(LoginContext loginContext, string locationTag, int reviewId)
        {
            ValidateLoginContext(loginContext, true, true);
            this.OpenSpaceManager?.DeleteOpenSpace(locationTag, reviewId);
        }

        public byte[] DownloadDocument(LoginContext loginContext, string locationTag, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true, true);
            // Returns null when no open-space manager is present.
            return this.OpenSpaceManager?.DownloadDocument(reviewId, documentId);
        }

        public virtual string GetSharepointFolderUrl(LoginContext loginContext, string locationTag)
        {
            ValidateLoginContext(loginContext, true, true);
            return this.OpenSpaceManager?.GetSharepointFolderUrl(locationTag);
        }

        #endregion


        // Only the review owner, a system administrator or an administrator of the review's
        // workgroup may read the password. The checks short-circuit, so the admin lookups run only
        // for callers who are not the owner. Any other caller gets UserNotReviewOwner with their
        // subject id appended to the message.
        public virtual string GetDecryptedWordProtectionPassword(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true, true);
            var review = _reviewMgr.GetReview(loginContext, reviewId);
            if (review.OwnerId != loginContext.SubjectId && !IsSysAdmin(loginContext) && !IsWorkgroupAdmin(loginContext, review.WorkgroupId))
            {
                throw new TaraUserException(TaraUserExceptionCode.UserNotReviewOwner, "User Not Review Owner", BSResource108 + loginContext.SubjectId);
            }

            // Decryption is done by the review flow named on the review, so each flow supplies its
            // own implementation.
            IReviewFlow _reviewFlow = _reviewFlowManager.GetReviewFlow(review.ReviewFlow);
            return _reviewFlow.GetDecryptedWordProtectionPassword(loginContext, reviewId);
        }

        // These two review-flow lookups take no login context and do no validation.
        public virtual IReviewFlow GetReviewFlow(string reviewFlowName)
        {
            return _reviewFlowManager.GetReviewFlow(reviewFlowName);
        }

        public virtual IEnumerable<IReviewFlow> GetReviewFlowsByFeature(Func<IReviewFlow, bool> predicate)
        {
            return _reviewFlowManager.GetReviewFlowsByFeature(predicate);
        }

        public bool IsReviewTitleUnique(LoginContext loginContext, int reviewId, string title)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.IsReviewTitleUnique(loginContext, reviewId, title);
        }

        // Cloning needs both the clone setting on the caller's current workgroup, taken from
        // loginContext.WorkgroupDTO, and approval from the review manager. The && short-circuits,
        // so the review manager is not asked when the setting denies.
        public bool AllowDoCloneReview(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return ConfigManager.IsPermittedByConfiguration(null, loginContext, BSInterface.Configs.ObjectType.WORKGROUP, loginContext.WorkgroupDTO.ObjectId, BSInterface.Configs.CONFIG_ALLOW_CLONE_REVIEW)
                    && _reviewMgr.AllowDoCloneReview(loginContext, reviewId);
        }

        public bool AllowDoCloneTemplate(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.AllowDoCloneTemplate(loginContext, reviewId);
        }

        public CloneResult<int, IReadOnlyList<string>> CloneReview(LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.CloneReviewParamsDTO cloneReviewParams)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.CloneReview(loginContext, cloneReviewParams);
        }

        public int GetLinkedReviewId(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.GetLinkedReviewId(loginContext, reviewId);
        }

        public int GetComparisonDocumentId(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.GetComparisonDocumentId(loginContext, documentId);
        }

        // With no build configuration attribute, or an empty one, the result is the bare
        // SERVER_VERSION. Otherwise a suffix is appended. For a configuration of "Release", the
        // suffix is " Release (", then the informational version and the linker build time, then
        // ")".
        public string GetServerVersion()
        {
            return SERVER_VERSION + GetExtraAssemblyInfo(Assembly.GetExecutingAssembly());
        }

        private static string GetExtraAssemblyInfo(Assembly assembly)
        {
            var configuration = GetAttributeValue<AssemblyConfigurationAttribute>(assembly)?.Configuration;
            if (string.IsNullOrEmpty(configuration))
            {
                return "";
            }

            // The build time is read from the assembly file at assembly.Location, not from an
            // attribute.
            DateTime buildDateTime = Selnomex.Tara.Common.AssemblyUtils.RetrieveLinkerTimestamp(assembly.Location);
            string info = GetAttributeValue<AssemblyInformationalVersionAttribute>(assembly)?.InformationalVersion;
            // A missing informational version is null, which string.Format renders as empty text,
            // leaving only the build time inside the parentheses.
            return string.Format(" {0} ({1} {2:dd MMM yyyy HH:mm:ss zzzz})", configuration, info, buildDateTime);
        }

        // Passing false means inherited attributes are not searched. The result is the first
        // matching attribute, or null when there is none.
        private static TAttribute GetAttributeValue<TAttribute>(ICustomAttributeProvider attributeProvider)
        {
            return attributeProvider.GetCustomAttributes(typeof(TAttribute), false).OfType<TAttribute>().FirstOrDefault();
        }

        // Unlike GetServerVersion, this returns the constant with no build details appended.
        public string GetServerRevision()
        {
            return SERVER_VERSION;
        }

        public DateTime GetServerReleaseDate()
        {
            return SERVER_RELEASE_DATE;
        }

        // Takes no login context; the check is left entirely to the offline client manager.
        public bool IsValidVersion(string version)
        {
            return _offlineClientMgr.IsValidVersion(version);
        }

        public int SaveReview(LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.ReviewDTO dto)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.SaveReview(loginContext, dto);
        }

        public int SaveSubReview(LoginContext loginContext, int reviewId, int subReviewWorkgroupId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.SaveSubReview(loginContext, reviewId, subReviewWorkgroupId);
        }

        public virtual void DeleteReview(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMgr.DeleteReview(loginContext, reviewId);
        }

        public void RestoreReview(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMgr.RestoreReview(loginContext, reviewId);
        }

        public void RestoreDocument(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMgr.RestoreDocument(loginContext, documentId);
        }

        public void SendReconciliationEmails(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMgr.SendReconciliationEmails(loginContext, reviewId);
        }


        public bool SaveReviewDocSequence(LoginContext loginContext, int reviewId, Selnomex.Tara.BSInterface.DTOs.DocumentSequenceDTO[] lstDocumentSequenceDTO)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.SaveReviewDocSequence(loginContext, reviewId, lstDocumentSequenceDTO);
        }

        // This overload saves the document together with its review link. The overload below
        // instead takes a prepareDoc flag and no review document.
        public int SaveDocument(LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.DocumentDTO documentDto, Selnomex.Tara.BSInterface.DTOs.ReviewDocumentDTO reviewDocumentDto, Selnomex.Tara.BSInterface.DTOs.FileContentDTO[] fileContents)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.SaveDocument(loginContext, documentDto, reviewDocumentDto, fileContents);
        }

        public int SaveDocument(LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.DocumentDTO documentDto, bool prepareDoc, Selnomex.Tara.BSInterface.DTOs.FileContentDTO[] fileContents)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.SaveDocument(loginContext, documentDto, prepareDoc, fileContents);
        }

        public int SaveCommentAttachment(LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.DocumentDTO documentDto, Selnomex.Tara.BSInterface.DTOs.FileContentDTO[] fileContents)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.SaveCommentAttachment(loginContext, documentDto, fileContents);
        }

        public int SaveCommentAttachment(LoginContext loginContext, string attachmentTempFile, string contentType)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.SaveCommentAttachment(loginContext, attachmentTempFile, contentType);
        }

        public void DeleteDocument(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMgr.DeleteDocument(loginContext, documentId);
        }

        public void DeleteReviewDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            _reviewMgr.DeleteReviewDocument(loginContext, reviewId, documentId);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.ReviewDocumentDTO GetReviewDocument(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.GetReviewDocument(loginContext, reviewId, documentId);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.DocumentDTO GetDocument(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.GetDocument(loginContext, documentId);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.DocumentDTO GetDocument(LoginContext loginContext, int documentId, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.GetDocument(loginContext, documentId, reviewId);
        }


        // The login context is validated only for the PDF format; any other format returns false
        // without validation. The comparison is case-sensitive, so "pdf" also returns false. A map
        // exists when the file store holds a "map" file under "1" for the given modification
        // count.
        public bool isPdfDocumentWithMap(LoginContext loginContext,string formatName, int documentId, int modificationCount)
        {
            if (formatName == "PDF")
            {
                ValidateLoginContext(loginContext, true);
                return _fileStore.FileExists(documentId, "map", "1", modificationCount);
            }
            else
            {
                return false;
            }
        }


        public IList ListOfflineDocumentImages(LoginContext loginContext, int documentId, int modificationCount)
        {
            ValidateLoginContext(loginContext, true);
            // The null is cast to RdbTransaction to select the review manager overload that takes
            // a transaction, and no transaction is passed.
            return this._reviewMgr.ListOfflineDocumentImages((RdbTransaction)null, documentId, modificationCount);
        }



        public virtual Selnomex.Tara.BSInterface.DTOs.ReviewDocumentDTO[] ListReviewDocuments(LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListReviewDocuments(loginContext, reviewId, includeReferenceOnly, includeNonPrepared);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.ReviewDocumentDTO[] ListReviewDocumentsForDocument(LoginContext loginContext, int documentId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListReviewDocumentsForDocument(loginContext, documentId);
        }

        public Selnomex.Tara.BSInterface.DTOs.ReviewDocumentDTO[] ListReviewDocumentsForCloning(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListReviewDocumentsForCloning(loginContext, reviewId);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.DocumentDTO[] ListDocuments(LoginContext loginContext, int reviewId, bool includeReferenceOnly, bool includeNonPrepared)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListDocuments(loginContext, reviewId, includeReferenceOnly, includeNonPrepared);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.WordControlDTO[] ListWordControls(LoginContext loginContext, int reviewId, int documentId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListWordControls(loginContext, reviewId, documentId);
        }

        public Selnomex.Tara.BSInterface.DTOs.DocumentDTO[] ListDocuments(LoginContext loginContext, int workgroupId, int folderId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListDocuments(loginContext, workgroupId, folderId);
        }

        public Selnomex.Tara.BSInterface.DTOs.DocumentDTO[] ListDocuments(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListDocuments(loginContext, workgroupId);
        }
        public virtual Selnomex.Tara.BSInterface.DTOs.DocumentDTO[] ListModernPdfDocuments(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListModernPdfDocuments(loginContext, reviewId);
        }

        public Selnomex.Tara.BSInterface.DTOs.DocumentDTO[] ListRecycleBinDocuments(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListRecycleBinDocuments(loginContext, workgroupId);
        }

        public Selnomex.Tara.BSInterface.DTOs.DocumentDTO[] ListRecycleBinDocuments(LoginContext loginContext, int workgroupId, int folderId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListRecycleBinDocuments(loginContext, workgroupId, folderId);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.ParticipantDTO[] ListParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListParticipants(loginContext, reviewId, includeSubjectDto);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.ParticipantDTO[] ListParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto, bool includeSubjectExtSourceDto)
        {
            ValidateLoginContext(loginContext, true, true);
            // This overload passes only the caller's subject id to the review manager, not the
            // whole login context.
            return _reviewMgr.ListParticipants(loginContext.SubjectId, reviewId, includeSubjectDto, includeSubjectExtSourceDto);
        }

        public virtual Selnomex.Tara.BSInterface.DTOs.ParticipantDTO[] ListAllParticipants(LoginContext loginContext, int reviewId, bool includeSubjectDto)
        {
            ValidateLoginContext(loginContext, true, true);
            // After validation, the login context is not passed on, so the listing does not depend
            // on who is calling.
            return _reviewMgr.ListAllParticipants(reviewId, includeSubjectDto);
        }

        public Selnomex.Tara.BSInterface.DTOs.ParticipantDTO[] ListParticipantsBySubject(LoginContext loginContext, Selnomex.Tara.BSInterface.DTOs.ListParticipantParamsDTO listParticipantParamsDto)
        {
            ValidateLoginContext(loginContext, true);
            return _reviewMgr.ListParticipantsBySubject(loginContext, listParticipantParamsDto);
        }

        public Selnomex.Tara.BSInterface.DTOs.ParticipantDTO[] ListParticipantsParagraphWatch(LoginContext loginContext, int reviewId, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true, true);
            return _reviewMgr.ListParticipantsParagraphWatch(loginContext, reviewId, documentId, paragraphId);
        }
    }
}
