/*
 * Exposes the business-service side of external system connectors, plus a few configuration
 * helpers. Each connector method looks up a connector by its extSource string and checks a
 * capability. The check is either a flag on the connector's DTO or a type test against a connector
 * interface. If the capability is present, the call is delegated to the connector; if not, a
 * neutral value such as null, false, true, an empty array or AuditTrailObjectMode.NONE is
 * returned. Most public entry points first call ValidateLoginContext(loginContext, true), but the
 * DTO lookup, disable-emails, inbox, keep-alive and configuration members do not. The
 * configuration helpers read values through _configMgr, including UI delays, the NBSP replacement
 * entity and default review reasons, and load a color map XML from the application directory.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Authentication;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.BSResources;
using static Selnomex.Tara.BSInterface.Bookmarks;
using static Selnomex.Tara.BSInterface.Folders;
using static Selnomex.Tara.BSInterface.LicenseFiles;
using static Selnomex.Tara.BSInterface.Paragraphs;
using static Selnomex.Tara.BSInterface.ReviewFlows;
using static Selnomex.Tara.BSInterface.ReviewMetrics;
using static Selnomex.Tara.BSInterface.Subscription;
using static Selnomex.Tara.BSInterface.TrustedClients;
using static Selnomex.Tara.BSInterface.UserTypes;
using static Selnomex.Tara.BSInterface.Reviews;
using Selnomex.Tara.BusinessServices.App_GlobalResources;
using Selnomex.Tara.BusinessServices.ExternalSync;
using Selnomex.Tara.BusinessServices.Feedback;
using Selnomex.Tara.BusinessServices.LogFileManagement;
using Selnomex.Tara.BusinessServices.Rdb;
using Selnomex.Tara.BusinessServices.UserManagement;
using Selnomex.Tara.Common;
using log4net;
using Newtonsoft.Json;
using static Selnomex.Tara.BSInterface.Archive;
using static Selnomex.Tara.BSInterface.CommentsHistory;
using static Selnomex.Tara.BSInterface.CommentsLike;
using static Selnomex.Tara.BSInterface.Delegate;
using static Selnomex.Tara.BSInterface.DistLists;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.EmailQueues;
using Selnomex.Tara.BSInterface.Events;
using static Selnomex.Tara.BSInterface.Feedback;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.ControlSets;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.EditVersions;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.IBusinessServiceRuntime;
using static Selnomex.Tara.BSInterface.LogFileManagement;
using static Selnomex.Tara.BSInterface.OpenSpaces;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reports;
using static Selnomex.Tara.BSInterface.ReviewTypes;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.SystemConnector;
using static Selnomex.Tara.BSInterface.SystemSettings;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.SystemConnectorCommon.Interfaces;

namespace Selnomex.Tara.BusinessServices
{
    public partial class BSManager : BSInterface.BSInterface
    {
        #region External Content

        /// <summary>
        /// Defaults to true, so a sysadmin may cancel, whenever the connector reports no external
        /// content. Otherwise the connector decides for the given extref. The cast to
        /// IExternalContent relies on HasExternalContent being set only for connectors that
        /// implement that interface.
        /// </summary>
        public bool CanSysadminCancelDocument(LoginContext loginContext, string extsource, string extref)
        {
            ValidateLoginContext(loginContext, true);

            var connector = GetSystemConnectorDTO(extsource);
            if (!connector.HasExternalContent)
            {
                return true;
            }

            var ext = GetSystemConnector(extsource);
            return (ext as IExternalContent).CanSysadminCancelDocument(extsource, extref);
        }

        /// <summary>
        /// Only the extension of fileName reaches the connector, not the full name.
        /// Path.GetExtension keeps the leading dot, so "spec.docx" becomes ".docx", and a name
        /// without a dot gives an empty string.
        /// </summary>
        public string GetDocTypeMapping(LoginContext loginContext, string extsource, string docType, string fileName)
        {
            ValidateLoginContext(loginContext, true);

            var connector = GetSystemConnectorDTO(extsource);

            // If connector has no external content then doctype mapping is not necessay
            if (!connector.HasExternalContent)
            {
                return null;
            }
            var ext = GetSystemConnector(extsource);
            var fileExtension = Path.GetExtension(fileName);

            return (ext as IExternalContent).GetDocTypeMapping(extsource, docType, fileExtension);
        }

        #endregion External Content
        /// <summary>
        /// Thin lookup with no login validation, used by most methods below to read capability
        /// flags before casting the connector to an interface.
        /// </summary>
        public SystemConnectorDTO GetSystemConnectorDTO(string sysconname)
        {
            return GetSystemConnector(sysconname).DTO;
        }

        /// <summary>
        /// No login validation is done here. The result stays false unless the connector sets
        /// SupportsDisableEmails; in that case the connector decides per review, recipient, email
        /// category and email type.
        /// </summary>
        public bool SystemConnectorDisableEmailsSupported(LoginContext loginContext, string extsource, int reviewId,
            int recipientId, string emailCategory, string emailType)
        {
            var connector = GetSystemConnectorDTO(extsource);
            var disableEmails = false;
            if (connector.SupportsDisableEmails)
            {
                disableEmails = (GetSystemConnector(extsource) as IDisableEmails).GetDisableReviewEmailForRecipient(
                    loginContext, extsource, reviewId, recipientId, emailCategory, emailType);
            }
            return disableEmails;
        }
        #region External groups

        // Workgroup Export
        public string[] SyncWorkgroups(LoginContext loginContext, string extSource, int[] workgroupids,
            bool syncAllUsersFromExtSource, bool queueSync)
        {
            ValidateLoginContext(loginContext, true);
            // The queued path hands only each workgroup id and the caller's subject id to
            // QueueManager, one job per id, and returns an empty array at once, so errors are not
            // reported to the caller.
            if (queueSync)
            {
                foreach (var workgroupid in workgroupids)
                {
                    QueueManager.QueueSyncSingleWorkgroup(null, workgroupid, loginContext.SubjectId);
                }

                return new string[] { };
            }

            // The synchronous path returns the Error.Message of each result the sync manager
            // yields, so an empty array means it yielded no results.
            return _externalSyncManager.SyncWorkgroups(loginContext, workgroupids, extSource, syncAllUsersFromExtSource)
                .Select(o => o.Error.Message).ToArray();
        }

        public ExternalGroupDTO[] FindExternalGroups(LoginContext loginContext, string extSource, string groupName)
        {

            ValidateLoginContext(loginContext, true);

            // A null return means the connector does not use external groups, which callers must
            // tell apart from an empty search result.
            if (!GetSystemConnector(extSource).DTO.UsesExternalGroups)
            {
                return null;
            }
            var externalGroups = (GetSystemConnector(extSource) as IExternalGroupSync)
                .FindExternalGroups(loginContext, extSource, groupName);
            // Sorted by name with the current culture, ignoring case; for example "beta", "Alpha"
            // and "gamma" come back as Alpha, beta, gamma.
            return externalGroups.OrderBy(p => p.Name, StringComparer.CurrentCultureIgnoreCase).ToArray();
        }

        public ExternalGroupDTO GetExternalGroupFromExtRef(LoginContext loginContext, string extSource, string extRef)
        {
            ValidateLoginContext(loginContext, true);

            // As with the group search, null signals that external groups are not used by this
            // connector.
            if (!GetSystemConnector(extSource).DTO.UsesExternalGroups)
            {
                return null;
            }
            return (GetSystemConnector(extSource) as IExternalGroupSync).GetExternalGroupFromExtRef(loginContext, extSource,
                extRef);
        }

        public SyncDataDTO ListExternalGroupMembers(LoginContext loginContext, string extSource, string[] extRefs)
        {
            ValidateLoginContext(loginContext, true);
            // Member listing goes through _externalSyncManager rather than straight to the
            // connector, unlike the group lookups above.
            if (!GetSystemConnector(extSource).DTO.UsesExternalGroups)
            {
                return null;
            }

            return _externalSyncManager.ListExternalGroupMembers(loginContext, extSource, extRefs);
        }

        #endregion External groups

        #region External users

        /// <summary>
        /// Searches subjects through the user manager only; no connector is involved, and the
        /// result is materialized into an array.
        /// </summary>
        public SubjectDTO[] FindSubjects(LoginContext loginContext, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            ValidateLoginContext(loginContext, true);

            return _userMgr.FindSubjects(loginContext, emailAddress, userName, fullName, showInactiveUsers).ToArray();
        }

        public ExternalUserDTO[] FindExternalUsers(LoginContext loginContext, string extSource, string emailAddress, string userName, string fullName, bool showInactiveUsers)
        {
            ValidateLoginContext(loginContext, true);
            // There is no capability flag check before this cast, so the connector named by
            // extSource is expected to implement IExternalUsers.
            var api = GetSystemConnector(extSource) as IExternalUsers;
            return api.FindExternalUsers(loginContext, extSource, emailAddress, userName, fullName, showInactiveUsers);
        }

        public ExternalUserDTO GetExternalUser(LoginContext loginContext, string extSource, string extRef)
        {
            ValidateLoginContext(loginContext, true);
            return (GetSystemConnector(extSource) as IExternalUsers).GetExternalUser(loginContext, extSource, extRef);
        }

        #endregion External users

        #region External Session Control

        public AbstractExternalSessionData LoginSysadminIntoExternalSystem(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            // The sysadmin check comes before any connector work and throws PermissionDenied, with
            // the caller's subject id appended to the message.
            if (!IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, BSResource.BSResource86, BSResource.BSResource108 + loginContext.SubjectId);
            }

            // Returns null for connectors without external sessions, so callers must accept a null
            // session object.
            if (GetSystemConnectorDTO(extSource).UsesExternalSessions)
            {
                var ext = GetSystemConnector(extSource);
                return (ext as ISysadminSessionControl).LoginSysadmin(extSource);
            }

            return null;
        }

        public void LogoutSysadminFromExternalSystem(LoginContext loginContext, string extSource, AbstractExternalSessionData externalSession)
        {
            ValidateLoginContext(loginContext, true);

            // Same sysadmin gate as the login. For connectors without external sessions, the call
            // does nothing and the passed session is ignored.
            if (!IsSysAdmin(loginContext))
            {
                throw new TaraUserException(TaraUserExceptionCode.PermissionDenied, BSResource.BSResource87, BSResource.BSResource108 + loginContext.SubjectId);
            }
            if (GetSystemConnectorDTO(extSource).UsesExternalSessions)
            {
                var ext = GetSystemConnector(extSource);
                (ext as ISysadminSessionControl).LogoutSysadmin(extSource, externalSession);
            }
        }

        #endregion External Session Control

        #region External files

        public string CheckinDocument(LoginContext loginContext, string extSource, string extRef, int checkinMode,
            FileContentDTO contents, string extraInfo, int reviewid, int documentid)
        {
            ValidateLoginContext(loginContext, true);
            // Returns null when the connector cannot check documents in; otherwise it returns the
            // connector's new external reference.
            if (GetSystemConnector(extSource) is IExternalContentCheckin)
            {
                var newExtRef = (GetSystemConnector(extSource) as IExternalContentCheckin).CheckinDocument(loginContext,
                    extSource,
                    extRef, checkinMode, contents, extraInfo, reviewid, documentid);

                // Only a non-empty new reference on a connector that also supports annotations
                // triggers the comment check that follows.
                if (!String.IsNullOrEmpty(newExtRef) && GetSystemConnector(extSource) is IExternalContentAnnotations)
                {
                    // Counts head comments with status "O" for this review and document; replies
                    // are not counted.
                    var statsParamsDto = new CommentStatsParamsDTO
                    {
                        ListCommentParamsDTO = new ListCommentParamsDTO
                        {
                            ReviewId = reviewid,
                            DocumentId = documentid,
                            Status = new[] { "O" },
                            HeadCommentsOnly = true
                        }
                    };
                    var docComments = GetCommentStats(loginContext, statsParamsDto);
                    // One annotation call is made per document, whatever the number of matching
                    // comments, and it targets the newly returned reference rather than the old
                    // extRef.
                    if (docComments.Length > 0)
                    {
                        (GetSystemConnector(extSource) as IExternalContentAnnotations).AddAnnotation(loginContext,
                            extSource, newExtRef, documentid);
                    }
                }

                return newExtRef;
            }
            return null;
        }

        public bool IsDocumentCheckedOut(LoginContext loginContext, string extSource, string extRef)
        {
            ValidateLoginContext(loginContext, true);

            // A connector without check-in support is reported as not checked out.
            if (GetSystemConnector(extSource) is IExternalContentCheckin)
            {
                return (GetSystemConnector(extSource) as IExternalContentCheckin).IsDocumentCheckedOut(loginContext,
                    extSource, extRef);
            }
            return false;
        }

        public CheckinOptionDTO[] GetCheckinActions(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            // Null, not an empty array, means the connector has no check-in actions at all.
            if (GetSystemConnector(extSource) is IExternalContentCheckin)
            {
                return (GetSystemConnector(extSource) as IExternalContentCheckin).GetCheckinActions(loginContext,
                    extSource);
            }
            return null;
        }

        public string GetExternalCheckinUrl(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            if (GetSystemConnector(extSource) is IExternalContentCheckin)
            {
                return (GetSystemConnector(extSource) as IExternalContentCheckin).GetCheckinUrl(loginContext, extSource);
            }
            return null;
        }

        #endregion External files
        #region Embed review
        public bool EmbedReviewPane(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            // When the connector allows an override, the user's own "EmbedReview" setting decides.
            // Otherwise the home workgroup's permission decides.
            if (EmbedReviewCanBeOverridden(loginContext, extSource))
            {
                var configDTOUser =
                    GetConfiguration(loginContext, ObjectType.SUBJECT, loginContext.SubjectId, "EmbedReview");
                // Only a value set directly on the subject counts; an inherited value yields false
                // rather than the inherited setting.
                if (!configDTOUser.IsInherited)
                {
                    return configDTOUser.IsIntParam1True;
                }
                return false;
            }
            else
            {
                return IsPermittedByConfiguration(loginContext, ObjectType.WORKGROUP,
                    loginContext.HomeWorkgroupId, "EmbedReview");
            }
        }

        public bool EmbedReviewCanBeOverridden(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            // The capability check and the call both use the connector named by extSource; a
            // connector that is not IEmbedReview cannot be overridden.
            if (GetSystemConnector(extSource) is IEmbedReview)
            {
                return (GetSystemConnector(extSource) as IEmbedReview).EmbedReviewCanBeOverridden(loginContext, extSource);
            }
            return false;
        }

        #endregion Embed review

        #region SuperUsers
        public bool UsesSuperUserForCheckout(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);

            // False for connectors that do not implement ISuperUserCheckout.
            if (GetSystemConnector(extSource) is ISuperUserCheckout)
            {
                return (GetSystemConnector(extSource) as ISuperUserCheckout).UsesSuperUserForCheckout(loginContext, extSource);
            }
            return false;
        }
        #endregion SuperUsers
        #region External Inbox
        public bool IsNotifyExternalInboxEnabled(string extSource)
        {
            var connectorDto = GetSystemConnectorDTO(extSource);

            // The flag on the DTO gates the cast, so SupportsExternalInbox is expected to be set
            // only for IExternalInbox connectors.
            if (connectorDto.SupportsExternalInbox)
            {
                return (GetSystemConnector(extSource) as IExternalInbox).IsNotifyExternalInboxEnabled(extSource);
            }
            else
            {
                return false;
            }
        }

        public void NotifyExternalInboxUpdate(LoginContext loginContext, RdbTransaction trans, string extSource,
            int reviewId)
        {
            var connectorDto = GetSystemConnectorDTO(extSource);

            // The caller's RdbTransaction is passed through, so the connector's notification runs
            // within the caller's transaction context. Connectors without inbox support are
            // skipped silently.
            if (connectorDto.SupportsExternalInbox)
            {
                (GetSystemConnector(extSource) as IExternalInbox).NotifyExternalInboxChange(loginContext, trans,
                    extSource, reviewId);
            }
        }

        public void HandleExternalInboxChange(LoginContext loginContext, string extSource, int reviewid)
        {
            var connectorDto = GetSystemConnectorDTO(extSource);

            // Same gate as above; unsupported connectors make this a no-op.
            if (connectorDto.SupportsExternalInbox)
            {
                (GetSystemConnector(extSource) as IExternalInbox).HandleExternalInboxChange(loginContext, extSource, reviewid);
            }
        }
        /// <summary>
        /// Returns true on the first non-native connector and login source pair with inbox
        /// notification enabled. It returns false if none is found, including when no connectors
        /// are listed.
        /// </summary>
        public virtual bool IsExternalInboxEnabledForAnySyscon()
        {
            var connectorDtos = ListSystemConnectors();
            foreach (var connectorDto in connectorDtos)
            {
                if (!connectorDto.IsNativeConnector)
                {
                    log.Debug("Checking if external inbox is enabled for system connector " + connectorDto.ConnectorName);
                    foreach (var loginSourceDto in connectorDto.LoginSources)
                    {
                        // Each login source produces its own extSource, built from the connector
                        // name and the login source value, so a connector is checked once per
                        // login source.
                        string extSource = ExtSourceObj.MakeString(connectorDto.ConnectorName, loginSourceDto.Value);
                        if (IsNotifyExternalInboxEnabled(extSource))
                        {
                            log.Debug("External inbox enabled for " + connectorDto.ConnectorName);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion External Inbox

        #region IExternalAuditTrail

        /// <summary>
        /// Get list of meanings from the syscon.
        /// </summary>
        /// <param name="loginContext">The current loginContext.</param>
        /// <param name="extSource">The external source.</param>
        /// <param name="isAuthor">If the participant looking is Author.</param>
        public string[] ListMeanings(LoginContext loginContext, string extSource, bool isAuthor)
        {
            ValidateLoginContext(loginContext, true);

            if (GetSystemConnector(extSource) is IExternalAuditTrail)
            {
                // The cast assumes the concrete LoginContextImpl type. Its IsSystemCaller flag is
                // forwarded so the connector knows whether a system connector made the call.
                bool calledBySyscon = ((LoginContextImpl)loginContext).IsSystemCaller;
                return (GetSystemConnector(extSource) as IExternalAuditTrail).ListMeanings(loginContext, extSource,
                    isAuthor, calledBySyscon);
            }
            return null;
        }

        public AuditTrailObjectMode GetAuditTrailObjectMode(LoginContext loginContext, string extSource)
        {
            ValidateLoginContext(loginContext, true);
            // NONE is the fallback when the connector keeps no external audit trail.
            if (GetSystemConnector(extSource) is IExternalAuditTrail)
            {
                return (GetSystemConnector(extSource) as IExternalAuditTrail).GetAuditTrailObjectMode(extSource);
            }
            return AuditTrailObjectMode.NONE;
        }


        /// <summary>
        /// For explanation of parameters check @see Selnomex.Tara.SystemConnectorCommon.Interfaces.IExternalAuditTrail
        /// IT SHOULD NOT BE CALLED MORE THAN ONCE FOR A REVIEW
        /// </summary>
        /// <param name="loginContext">The login context.</param>
        /// <param name="extSource">The external source.</param>
        /// <param name="review">The review.</param>
        /// <param name="participants">The participants.</param>
        /// <param name="meanings">The meanings.</param>
        /// <param name="document">The document.</param>
        public SettingsDTO[] CreateAuditEntriesForDocument(LoginContext loginContext, string extSource,
            ReviewDTO review,
            ParticipantDTO[] participants,
            SettingsDTO[] meanings,
            DocumentDTO document)
        {
            ValidateLoginContext(loginContext, true);

            if (GetSystemConnector(extSource) is IExternalAuditTrail)
            {
                // The same IsSystemCaller flag is forwarded as in ListMeanings. A null return
                // means the connector has no audit trail support.
                bool calledBySyscon = ((LoginContextImpl)loginContext).IsSystemCaller;
                return (GetSystemConnector(extSource) as IExternalAuditTrail).CreateAuditEntriesForDocument(loginContext,
                    extSource, review, participants, meanings, document, calledBySyscon);
            }
            return null;
        }

        #endregion IExternalAuditTrail

        public void KeepAliveExternalSession(LoginContext loginContext)
        {
            // A null context, or one without an authenticating connector, makes this a no-op. No
            // login validation is done.
            if (loginContext?.AuthenticatingSystemConnector == null)
            { return; }

            // The connector that authenticated the login is used here, not one chosen by an
            // extSource argument.
            var connector = GetSystemConnector(loginContext.AuthenticatingSystemConnector);

            (connector as IKeepAliveExternalSession)
                ?.SessionKeepAlive(loginContext);
        }

        #region Exit Points

        public void RunGetDocumentExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject,
            DocumentDTO document, ReviewDTO review)
        {
            ValidateLoginContext(loginContext, true);

            // Exit points always run on the authenticating connector of the login, gated by its
            // HasExitPoints flag; the two methods below follow the same rule.
            if (GetSystemConnector(loginContext.AuthenticatingSystemConnector).DTO.HasExitPoints)
            {
                (GetSystemConnector(loginContext.AuthenticatingSystemConnector) as IExitPoints)
                    .RunGetDocumentExitPoint(loginContext, isLockedWorkgroup, subject, document, review);
            }
        }

        public void RunCloseoutReviewExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject,
            DocumentDTO[] documents)
        {
            ValidateLoginContext(loginContext, true);

            if (GetSystemConnector(loginContext.AuthenticatingSystemConnector).DTO.HasExitPoints)
            {
                (GetSystemConnector(loginContext.AuthenticatingSystemConnector) as IExitPoints)
                    .RunCloseoutReviewExitPoint(loginContext, isLockedWorkgroup, subject, documents);
            }
        }

        public void RunAddParticipantExitPoint(LoginContext loginContext, bool isLockedWorkgroup, SubjectDTO subject,
            DocumentDTO[] documents)
        {
            ValidateLoginContext(loginContext, true);

            if (GetSystemConnector(loginContext.AuthenticatingSystemConnector).DTO.HasExitPoints)
            {
                (GetSystemConnector(loginContext.AuthenticatingSystemConnector) as IExitPoints)
                    .RunAddParticipantExitPoint(loginContext, isLockedWorkgroup, subject, documents);
            }
        }

        #endregion


        public string AppDir { get { return _appDir; } }

        /// <summary>
        /// Resolved through ResolvePathInConfig from "Tara.Temp.Dir" on every access, not cached.
        /// </summary>
        public string TempDir { get { return ResolvePathInConfig(GetConfig("Tara.Temp.Dir")); } }

        /// <summary>
        /// Virtual, with "/Config" appended using a forward slash.
        /// </summary>
        public virtual string ConfigDir { get { return _appDir + "/Config"; } }

        public virtual string GetConfig(string name)
        {
            return _configMgr.GetConfig(name);
        }

        public virtual string GetConfigOrDefault(string name, string defaultValue)
        {
            return _configMgr.GetConfigOrDefault(name, defaultValue);
        }

        /// <summary>
        /// These delays are re-read and parsed on each access. A non-numeric configured value makes
        /// int.Parse throw FormatException.
        /// </summary>
        public int ToolTipsDelay { get { return int.Parse(_configMgr.GetConfig("Tara.Web.ToolTipsDelay")); } }
        public int ToolbarDelay { get { return int.Parse(_configMgr.GetConfig("Tara.Web.ToolbarDelay")); } }
        public int ToolbarExpandDelay { get { return int.Parse(_configMgr.GetConfig("Tara.Web.ToolbarExpandDelay")); } }
        public int ToolbarTimeoutDelay { get { return int.Parse(_configMgr.GetConfig("Tara.Web.ToolbarTimeoutDelay")); } }
        public int HighlightToolTipsDelay { get { return int.Parse(_configMgr.GetConfig("Tara.Web.HighlightToolTipsDelay")); } }
        public virtual bool AllowClassicInterface
        {
            get
            {
                bool bResult;
                // Defaults to "false". TryParse accepts "true" or "True" in any casing, and any
                // other text such as "yes" leaves bResult false.
                bool.TryParse(_configMgr.GetConfigOrDefault("Tara.Review.AllowClassicInterface", "false"), out bResult);
                return bResult;
            }
        }

        public virtual string GetNBSPReplacementEntity(LoginContext loginContext, DocumentDTO documentDto)
        {
            // Applies only when CompareVersionStrings ranks ServerVersion at or above "4.2.0" and
            // the format is one of the seven listed Word format names.
            if (Utils.CompareVersionStrings(documentDto.ServerVersion, "4.2.0") >= 0
                && (documentDto.FormatName == "MSWord"
                || documentDto.FormatName == "MSWordDocx"
                || documentDto.FormatName == "MSWordRtf"
                || documentDto.FormatName == "MSWordDocm"
                || documentDto.FormatName == "MSWordDot"
                || documentDto.FormatName == "MSWordDotm"
                || documentDto.FormatName == "MSWordDotx"))
            {
                string replacementEntity = GetNBSPReplacementEntity(loginContext);
                // The stored entity is decoded to its character here; for example "&#160;" becomes
                // the non-breaking space U+00A0.
                return HttpUtility.HtmlDecode(replacementEntity);
            }
            else
            {
                // For other formats or older server versions, an empty string means no
                // replacement.
                return string.Empty;
            }
        }

        public string GetNBSPReplacementEntity(LoginContext loginContext)
        {
            // Read at WORKGROUP level for the login's current WorkgroupId, not its
            // HomeWorkgroupId.
            ConfigDTO configDTO = _configMgr.GetConfiguration(null, loginContext, ObjectType.WORKGROUP, loginContext.WorkgroupId, "NBSPReplacementEntity");
            string result = configDTO.StringParam1;
            string str = HttpUtility.HtmlDecode(result);
            // The value is checked after HTML decoding, so "&amp;", "&lt;" and "&gt;" are rejected
            // just like the bare characters. Those four characters would clash with markup or
            // entity syntax. The stored form is returned undecoded; decoding for use happens in
            // the document overload.
            if (str == "&" || str == "<" || str == ">" || str == ";")
            {
                throw new TaraException("NBSPReplacementEntity cannot be set to " + result);
            }

            return result;
        }

        public string ReviewDefaultReason(LoginContext loginContext, string reasonCode, int reviewId)
        {
            string result = "";

            // The code is trimmed and upper-cased with the invariant culture, so " mc " matches
            // "MC". Each of the six codes maps to its own REVIEW-level configuration name.
            switch (reasonCode.Trim().ToUpper(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "A":
                    result = _configMgr.GetConfiguration(null, loginContext, ObjectType.REVIEW, reviewId, "DefaultReasonAccept").StringParam1;
                    break;
                case "C":
                    result = _configMgr.GetConfiguration(null, loginContext, ObjectType.REVIEW, reviewId, "DefaultReasonClose").StringParam1;
                    break;
                case "W":
                    result = _configMgr.GetConfiguration(null, loginContext, ObjectType.REVIEW, reviewId, "DefaultReasonWithdraw").StringParam1;
                    break;
                case "R":
                    result = _configMgr.GetConfiguration(null, loginContext, ObjectType.REVIEW, reviewId, "DefaultReasonRevise").StringParam1;
                    break;
                case "M":
                    result = _configMgr.GetConfiguration(null, loginContext, ObjectType.REVIEW, reviewId, "DefaultReasonMerge").StringParam1;
                    break;
                case "MC":
                    result = _configMgr.GetConfiguration(null, loginContext, ObjectType.REVIEW, reviewId, "DefaultReasonMergeChanges").StringParam1;
                    break;
            }

            // An unknown code leaves result empty, and so does a configured but empty reason. Both
            // throw TaraException, with the original, untrimmed code appended.
            if (string.IsNullOrEmpty(result))
            {
                throw new TaraException(BSResource.BSResource88 + reasonCode);

            }
            return result;
        }
        public XmlDocument GetColorMap()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Builds the path from AppDir directly, so an overridden ConfigDir does not change it.
            // The file is reloaded on every call, and XmlDocument.Load throws if it is missing or
            // malformed.
            xmlDoc.Load(AppDir + "/Config/Resources/colorCode.xml");
            return xmlDoc;
        }
    }
}
