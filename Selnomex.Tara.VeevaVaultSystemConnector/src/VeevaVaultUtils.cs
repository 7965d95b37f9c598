using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using log4net;
using Newtonsoft.Json.Linq;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.SystemConnectorCommon;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    /// <summary>
    /// Helpers shared by the Vault review template, the wizard and the Vault web pages: ext ref
    /// handling, review titles, the vault's workgroups and the Vault-side checks on users.
    /// </summary>
    public static class VeevaVaultUtils
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string GetMode = "GET";

        /// <summary>
        /// A review started from Vault is stored with the time it was created appended, e.g.
        /// "Readme.txt (v 0.1) review [20150908143000]", so reviews of the same document version
        /// keep distinct titles. The suffix is hidden again on display.
        /// </summary>
        private const string TitleStampFormat = "yyyyMMddHHmmss";
        private static readonly Regex TitleStamp = new Regex(@" \[\d{14}\]$");

        #region Ext refs

        /// <summary>
        /// Vault document id of an ext ref "DocId:Major:Minor:Mode[:BinderId]".
        /// </summary>
        public static int DocIdFromExtRef(string extRef)
        {
            return new VeevaExtRef(extRef).DocId;
        }

        /// <summary>
        /// The check-out mode part of an ext ref, e.g. "CHECKOUT" or "GET".
        /// </summary>
        public static string CheckoutActionFromExtRef(string extRef)
        {
            return new VeevaExtRef(extRef).CheckoutMode;
        }

        /// <summary>
        /// The ext ref with its mode part left out, so references to the same document version
        /// compare equal whatever their mode: "12:1:0:CHECKOUT" gives "12:1:0".
        /// </summary>
        public static string ExtRefWithoutCheckoutAction(string extRef)
        {
            var segments = extRef.Split(':').ToList();
            if (segments.Count > 3)
            {
                segments.RemoveAt(3);
            }

            return string.Join(":", segments);
        }

        /// <summary>
        /// The same ext ref downgraded to GET mode, so the document is read without a Vault lock.
        /// </summary>
        public static string ExtRefWithGetAction(string extRef)
        {
            var segments = extRef.Split(':');
            if (segments.Length > 3)
            {
                segments[3] = GetMode;
            }

            return string.Join(":", segments);
        }

        #endregion

        #region Titles and formatting

        public static string ReviewTitleFromDisplay(string title, DateTime created)
        {
            return title + " [" + created.ToString(TitleStampFormat, CultureInfo.InvariantCulture) + "]";
        }

        public static string ReviewTitleToDisplay(string title)
        {
            return title == null ? null : TitleStamp.Replace(title, "");
        }

        /// <summary>
        /// Base URL of the vault's REST API from its configured DNS name: "myvault.veevavault.com"
        /// gives "https://myvault.veevavault.com/api". A name that already carries a scheme keeps it.
        /// </summary>
        public static string FormatDNS(string vaultDns)
        {
            var url = vaultDns.Trim().TrimEnd('/');
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "https://" + url;
            }

            return url.EndsWith("/api", StringComparison.OrdinalIgnoreCase) ? url : url + "/api";
        }

        /// <summary>
        /// Search text as a prefix match for the user lists: "smi" gives "smi*". Empty text matches
        /// everyone.
        /// </summary>
        public static string AddWildcard(string searchText)
        {
            var text = (searchText ?? "").Trim();
            return text.EndsWith("*") ? text : text + "*";
        }

        /// <summary>
        /// Title of a document fetched from Vault: its Vault title, else its file name without the
        /// extension.
        /// </summary>
        public static string GetFileContentDTOTitle(FileContentDTO fileContent)
        {
            return string.IsNullOrWhiteSpace(fileContent.Title)
                ? Path.GetFileNameWithoutExtension(fileContent.FileName)
                : fileContent.Title;
        }

        /// <summary>
        /// Culture of the Vault user (Vault locale "en_US" gives en-US); the current culture when the
        /// Vault locale is missing or unknown.
        /// </summary>
        public static CultureInfo GetUserCulture(VaultContext vaultContext)
        {
            var locale = vaultContext.RetrieveUser("me")?.userlocale;
            if (!string.IsNullOrEmpty(locale))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(locale.Replace('_', '-'));
                }
                catch (CultureNotFoundException)
                {
                    Log.Debug("Unknown Vault locale " + locale);
                }
            }

            return CultureInfo.CurrentCulture;
        }

        #endregion

        #region Vault settings

        /// <summary>
        /// The Vault role names configured for review participants, in the order author,
        /// contributor, super-contributor, author-contributor, reviewer, viewer; unset ones left out.
        /// </summary>
        public static IList<string> GetVeevaRoles(VeevaVaultServer vault)
        {
            var ui = vault.VaultUISettings;
            return new[] { ui.RoleAuthor, ui.RoleContributor, ui.RoleSuperContributor, ui.RoleAuthorContributor, ui.RoleReviewer, ui.RoleViewer }
                .Where(r => !string.IsNullOrEmpty(r))
                .ToList();
        }

        /// <summary>
        /// The workgroup mapped to the signed-in user's vault, or null when it does not exist.
        /// </summary>
        public static WorkgroupDTO GetMappedWorkgroup(BSInterface.BSInterface bsMgr, LoginContext loginContext)
        {
            var vault = VeevaVaultSystemConnector.GetServerInfo(loginContext.ExternalSession.ExtSource);
            return bsMgr.GetWorkgroupByName(loginContext,
                VeevaVaultSystemConnector.GetVaultWorkgroupName(vault.VaultUISettings.MappedWorkgroup, vault.DisplayName));
        }

        /// <summary>
        /// The root workgroup, which every user belongs to.
        /// </summary>
        public static WorkgroupDTO GetAllUsersWorkgroup(BSInterface.BSInterface bsMgr, LoginContext loginContext)
        {
            return bsMgr.GetWorkgroup(loginContext, Workgroups.ROOT_WORKGROUP_ID);
        }

        #endregion

        #region Reviews and users

        /// <summary>
        /// Id of the review's Vault document: the first review document taken from a vault.
        /// 0 when the review holds none.
        /// </summary>
        public static int GetReviewDocumentId(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            var reviewDocument = bsMgr.ListReviewDocuments(loginContext, reviewId, false, true)
                .FirstOrDefault(rd => IsVaultExtSource(rd.DocumentDTO?.ExtSource));
            return reviewDocument?.DocumentId ?? 0;
        }

        /// <summary>
        /// True when the user signs in through a vault.
        /// </summary>
        public static bool IsVaultUser(BSInterface.BSInterface bsMgr, LoginContext loginContext, int subjectId)
        {
            var subject = bsMgr.GetSubject(loginContext, subjectId, true);
            return subject?.LoginSources?.Any(s => IsVaultExtSource(s.ExtSource)) == true;
        }

        public static bool IsReviewParticipantAlready(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, int subjectId)
        {
            return bsMgr.GetParticipant(loginContext, reviewId, subjectId, false) != null;
        }

        public static bool IsReviewOwner(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, int subjectId)
        {
            return bsMgr.GetReview(loginContext, reviewId)?.OwnerId == subjectId;
        }

        /// <summary>
        /// True when the review was created from the Vault UI: creation marks it with an
        /// "ExternalSystem" setting naming the Vault connector.
        /// </summary>
        public static bool IsVaultUIReview(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            return bsMgr.FindSetting(loginContext, "Review", reviewId, "ExternalSystem",
                VeevaVaultSystemConnector.VEEVAVAULTCONNECTORNAME, false) != null;
        }

        /// <summary>
        /// True when the Vault notify emails were chosen for the review ("ExternalNotifyEmailsSent"
        /// setting).
        /// </summary>
        public static bool IsNotifyEmailsSentForReview(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            return bsMgr.GetSettings(loginContext, "Review", reviewId, "ExternalNotifyEmailsSent", false) != null;
        }

        /// <summary>
        /// True when the document was taken from a vault; false for local uploads.
        /// </summary>
        public static bool IsVaultDocument(BSInterface.BSInterface bsMgr, LoginContext loginContext, int documentId)
        {
            return IsVaultExtSource(bsMgr.GetDocument(loginContext, documentId)?.ExtSource);
        }

        private static bool IsVaultExtSource(string extSource)
        {
            return !string.IsNullOrEmpty(extSource) && extSource.Contains(":") &&
                   ExtSourceObj.GetSyscon(extSource) == VeevaVaultSystemConnector.VEEVAVAULTCONNECTORNAME;
        }

        #endregion

        #region Vault UI settings of the signed-in user's vault

        private static VeevaVaultServer VaultOf(LoginContext loginContext)
        {
            return VeevaVaultSystemConnector.GetServerInfo(loginContext.SubjectExtSourceDTO.ExtSource);
        }

        private static bool IsSettingTrue(string value)
        {
            return string.Equals((value ?? "").Trim(), "true", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The vault's AddExternalParticipants setting: reviews may take participants who are not
        /// Vault users.
        /// </summary>
        public static bool IsAddExternalParticipantsAllowed(LoginContext loginContext)
        {
            return IsSettingTrue(VaultOf(loginContext).VaultUISettings.AddExternalParticipants);
        }

        /// <summary>
        /// The vault's DefaultSendNotifyEmails setting: new reviews send the Vault notification
        /// with their emails.
        /// </summary>
        public static bool IsSendVaultNotifyEmails(LoginContext loginContext)
        {
            return IsSettingTrue(VaultOf(loginContext).VaultUISettings.DefaultSendNotifyEmails);
        }

        #endregion

        #region Document selection

        private static VaultDocTypeMapping DocTypeMappingFor(VeevaVaultServer vault, string format)
        {
            return vault.VaultDocTypeMapping?.FirstOrDefault(m =>
                string.Equals(m.DocType, format, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Whether a Vault document may be taken into a review: its format must be mapped in
        /// VaultDocTypeMapping, and its status and document type must be among the mapping's
        /// SelectableStatuses and SelectableDocumentTypes where those are given. A locked document
        /// cannot be checked out, so it is refused when the mapping checks out and it is not
        /// taken as a reference.
        /// </summary>
        public static bool IsUploadPermitted(VeevaVaultServer vault, string status, string format, string type, bool isLocked, string name, bool isReference)
        {
            var mapping = DocTypeMappingFor(vault, format);
            string reason = null;
            if (mapping == null)
            {
                reason = "format " + format + " is not mapped";
            }
            else if (mapping.SelectableStatuses != null && mapping.SelectableStatuses.Length > 0 &&
                     !mapping.SelectableStatuses.Contains(status, StringComparer.InvariantCultureIgnoreCase))
            {
                reason = "status " + status + " is not selectable";
            }
            else if (mapping.SelectableDocumentTypes != null && mapping.SelectableDocumentTypes.Length > 0 &&
                     !mapping.SelectableDocumentTypes.Contains(type, StringComparer.InvariantCultureIgnoreCase))
            {
                reason = "document type " + type + " is not selectable";
            }
            else if (isLocked && !isReference && string.Equals(mapping.Action, "CHECKOUT", StringComparison.InvariantCultureIgnoreCase))
            {
                reason = "it is checked out in Vault";
            }

            if (reason != null)
            {
                Log.Debug("Document " + name + " cannot be selected: " + reason);
            }
            return reason == null;
        }

        /// <summary>
        /// Marks each listed document for the document selector: a document already in the review
        /// is removable and not selectable; a binder is selectable; any other document is
        /// selectable when its format is enabled for upload and IsUploadPermitted allows it. The
        /// mode of its ext ref is the mapping's action (GET for references).
        /// </summary>
        public static List<Document> SetDocumentsSelectableStatuses(BSInterface.BSInterface bsMgr, LoginContext loginContext, VaultContext vaultContext,
            VeevaVaultServer vault, List<Document> documents, bool isReference, int reviewId)
        {
            var inReview = reviewId > 0
                ? bsMgr.ListReviewDocuments(loginContext, reviewId, true, true)
                    .Where(rd => rd.DocumentDTO?.ExtRef != null && IsVaultExtSource(rd.DocumentDTO.ExtSource))
                    .Select(rd => ExtRefWithoutCheckoutAction(rd.DocumentDTO.ExtRef))
                    .ToList()
                : new List<string>();
            var formats = bsMgr.ListFileFormats();

            foreach (var doc in documents)
            {
                var mapping = DocTypeMappingFor(vault, doc.format);
                doc.mode = isReference || mapping?.Action == null ? GetMode : mapping.Action.ToUpperInvariant();
                doc.removable = inReview.Contains(ExtRefWithoutCheckoutAction(doc.extref));
                if (doc.removable)
                {
                    doc.selectable = false;
                }
                else if (doc.isbinder)
                {
                    doc.selectable = true;
                }
                else
                {
                    // Vault gives the format as a content type; the upload check works on a file
                    // name with the extension of the matching file format.
                    var fileFormat = formats.FirstOrDefault(f => string.Equals(f.DefaultContentType, doc.format, StringComparison.OrdinalIgnoreCase) ||
                                                                 (f.ContentTypes != null && f.ContentTypes.Contains(doc.format, StringComparer.OrdinalIgnoreCase)));
                    doc.selectable = fileFormat != null &&
                                     bsMgr.IsFileFormatEnabledForUpload(loginContext, "tempFileName" + fileFormat.DefaultFileExtension) &&
                                     IsUploadPermitted(vault, doc.status, doc.format, doc.type, doc.islocked, doc.name, isReference);
                }
            }

            Log.Debug("Vault " + vaultContext.VaultName + ": " + documents.Count(d => d.selectable) + " of " + documents.Count + " documents selectable");
            return documents;
        }

        /// <summary>
        /// The custom search filters of the vault's type for the document selector, each with the
        /// active entries of its catalog. The "All" views list every filter; the others only those
        /// whose results are displayed.
        /// </summary>
        public static List<SelectableFilter> SetDocumentsSetsSelectableFilters(VeevaVaultServer vault, VaultContext vaultContext,
            List<SelectableFilter> selectableFilters, string searchViewFilter)
        {
            var vaultType = VeevaVaultSystemConnector.GetVaultType(vault.SearchCriteria.VaultType);
            var allViews = VaultContext.SearchViewFilterFromString(searchViewFilter) == VaultContext.SearchViewFilter.AllDocuments;
            var filters = selectableFilters ?? new List<SelectableFilter>();
            foreach (var searchFilter in vaultType?.SearchFilters ?? new SearchFilters[0])
            {
                if (!allViews && !IsSettingTrue(searchFilter.DisplayResults))
                {
                    continue;
                }

                var filter = new SelectableFilter(searchFilter.Label, searchFilter.SearchField, searchFilter.Catalog);
                var catalog = vaultContext.RetrieveCatalog(searchFilter.Catalog) as List<CatalogItem> ?? new List<CatalogItem>();
                filter.itemlist = catalog.Where(c => c.active).Select(c => new SelectableFilterItem(c.name, c.Id)).ToList();
                filters.Add(filter);
            }

            return filters;
        }

        /// <summary>
        /// Vault ids of the documents in a binder, in binder order, sections included.
        /// </summary>
        public static List<int> DocumentIdsFromVaultBinder(int binderId, LoginContext loginContext)
        {
            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var binder = vaultContext.RetrieveBinderMetaData(binderId);
            var ids = new List<int>();
            CollectBinderDocuments(binder["binder"]?["nodes"], ids);
            Log.Debug("Binder " + binderId + " holds documents " + string.Join(",", ids));
            return ids;
        }

        private static void CollectBinderDocuments(JToken nodes, List<int> ids)
        {
            foreach (var node in nodes ?? new JArray())
            {
                var properties = node["properties"];
                if ((string)properties?["type__v"] == "document")
                {
                    ids.Add((int)properties["document_id__v"]);
                }
                CollectBinderDocuments(node["nodes"], ids);
            }
        }

        /// <summary>
        /// True when the signed-in Vault user holds one of the document's review roles that edit
        /// (author, contributor, super-contributor, author-contributor), directly or through a
        /// group, or owns the document (owner__v); only those may check the document out.
        /// </summary>
        public static bool VaultUserHasCheckoutPrivsOnDoc(LoginContext loginContext, int docId)
        {
            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var ui = VaultOf(loginContext).VaultUISettings;
            var editRoles = new[] { ui.RoleAuthor, ui.RoleContributor, ui.RoleSuperContributor, ui.RoleAuthorContributor, "owner__v" };
            var roles = vaultContext.RetrieveDocumentRoles(docId.ToString());
            if (roles == null)
            {
                return false;
            }

            var userId = (long)vaultContext.UserId;
            var editing = roles.Values.Where(r => editRoles.Contains(r.name)).ToList();
            return editing.Any(r => r.assignedusers.Contains(userId)) ||
                   editing.SelectMany(r => r.assignedgroups).Distinct()
                       .Any(g => vaultContext.RetrieveGroupMembers(g.ToString()).Any(u => u.id == userId));
        }

        #endregion

        #region Document roles

        /// <summary>
        /// Takes the user (Vault user id) out of every role they hold on the document.
        /// </summary>
        public static bool DeleteUserFromDocument(LoginContext loginContext, string docId, string userId)
        {
            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var id = long.Parse(userId);
            var success = true;
            foreach (var role in (vaultContext.RetrieveDocumentRoles(docId) ?? new Dictionary<string, DocumentRole>()).Values
                         .Where(r => r.assignedusers.Contains(id)))
            {
                success &= vaultContext.DeleteDocumentRoleUser(docId, role.name, userId) == VaultContext.DocumentRoleUserReturnStatus.Success;
            }
            return success;
        }

        /// <summary>
        /// Empties the document's review roles (the roles named in VaultUISettings) of their users.
        /// True when there was nothing to remove or Vault removed them.
        /// </summary>
        public static bool DeleteDocumentRoleUsersByDocument(LoginContext loginContext, int docId)
        {
            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var reviewRoles = GetVeevaRoles(VaultOf(loginContext));
            var roleUsers = (vaultContext.RetrieveDocumentRoles(docId.ToString()) ?? new Dictionary<string, DocumentRole>()).Values
                .Where(r => reviewRoles.Contains(r.name) && r.assignedusers.Length > 0)
                .Select(r => r.name + ".users=" + string.Join(",", r.assignedusers))
                .ToArray();
            return roleUsers.Length == 0 ||
                   vaultContext.RemoveUsersFromDocumentRoles(new[] { docId }, roleUsers) == VaultContext.DocumentRoleUserReturnStatus.Success;
        }

        #endregion

        #region Vault workflow actions

        /// <summary>
        /// Runs the lifecycle workflow action whose label contains actionLabel on the document
        /// version. False when the version has no such action or Vault refuses it.
        /// </summary>
        public static bool ExecuteWorkflow(BSInterface.BSInterface bsMgr, LoginContext loginContext, int veevaDocId, int majorVersion, int minorVersion, string actionLabel)
        {
            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var actionName = vaultContext.RetrieveLifeCycleActionName(veevaDocId, majorVersion, minorVersion, actionLabel);
            if (string.IsNullOrEmpty(actionName))
            {
                return false;
            }
            return vaultContext.ExecuteDocumentWorkflowAction(veevaDocId, majorVersion, minorVersion, actionName, null)
                   == VaultContext.ExecuteWorkflowActionReturnStatus.Success;
        }

        /// <summary>
        /// Runs the action on the version of the review's Vault document that the review holds.
        /// </summary>
        public static bool ExecuteWorkflow(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId, string actionLabel)
        {
            var document = bsMgr.GetDocument(loginContext, GetReviewDocumentId(bsMgr, loginContext, reviewId), reviewId);
            var extRef = new VeevaExtRef(document.ExtRef);
            return ExecuteWorkflow(bsMgr, loginContext, extRef.DocId, extRef.MajorVersion, extRef.MinorVersion, actionLabel);
        }

        /// <summary>
        /// The action names configured for a lifecycle (WorkflowSettings); one-workflow reviews
        /// run the actions by name, not by label.
        /// </summary>
        private static WorkflowSetting GetWorkflowSetting(LoginContext loginContext, string lifecycle)
        {
            var setting = VaultOf(loginContext).VaultUISettings.WorkflowSettings?.FirstOrDefault(w =>
                string.Equals(w.Lifecycle, lifecycle, StringComparison.InvariantCultureIgnoreCase));
            if (setting == null)
            {
                Log.Error("No WorkflowSettings for lifecycle " + lifecycle);
            }
            return setting;
        }

        /// <summary>
        /// Runs the named action on the latest version of each document; true when it ran on all.
        /// </summary>
        private static bool ExecuteActionOnDocuments(LoginContext loginContext, int[] docIds, string actionName)
        {
            if (string.IsNullOrEmpty(actionName))
            {
                return false;
            }

            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var success = true;
            foreach (var docId in docIds)
            {
                var document = vaultContext.RetrieveDocumentMetaData(docId);
                var result = vaultContext.ExecuteDocumentWorkflowAction(docId, document.majorversion, document.minorversion, actionName, null);
                if (result != VaultContext.ExecuteWorkflowActionReturnStatus.Success)
                {
                    Log.Warn("Action " + actionName + " on document " + docId + " returned " + result);
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Moves the documents of a one-workflow review into "In Create SelleTra" (the lifecycle's
        /// ActionCreatePRName).
        /// </summary>
        public static bool ExecuteOneWorkflowInCreateSelleTra(LoginContext loginContext, int[] docIds, string lifecycle)
        {
            return ExecuteActionOnDocuments(loginContext, docIds, GetWorkflowSetting(loginContext, lifecycle)?.ActionCreatePRName);
        }

        /// <summary>
        /// Takes the documents of a one-workflow review back out of "In Create SelleTra" and
        /// cancels their SelleTra state (ActionUndoCreatePRName, then ActionCancelPRName).
        /// </summary>
        public static bool ExecuteOneWorkflowUndoCreateSelleTraAndCancelSelleTra(LoginContext loginContext, int[] docIds, string lifecycle)
        {
            var setting = GetWorkflowSetting(loginContext, lifecycle);
            var undone = ExecuteActionOnDocuments(loginContext, docIds, setting?.ActionUndoCreatePRName);
            return ExecuteActionOnDocuments(loginContext, docIds, setting?.ActionCancelPRName) && undone;
        }

        /// <summary>
        /// The review's documents that come from the signed-in user's vault, as Vault ids.
        /// </summary>
        private static int[] ReviewVaultDocIds(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            return bsMgr.ListReviewDocuments(loginContext, reviewId, true, true)
                .Where(rd => rd.DocumentDTO?.ExtRef != null && rd.DocumentDTO.ExtSource == loginContext.SubjectExtSourceDTO.ExtSource)
                .Select(rd => DocIdFromExtRef(rd.DocumentDTO.ExtRef))
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// Starts the Vault multi-document workflow of a one-workflow review (the workflow whose
        /// label contains ActionInviteToPRLabel) on all of its Vault documents, with the review
        /// participants who are Vault users in the role prompts and the review's due date.
        /// Throws TaraUserException when the workflow is missing or Vault refuses to start it.
        /// </summary>
        public static void StartOneWorkflowReview(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            var vault = VaultOf(loginContext);
            var ui = vault.VaultUISettings;
            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var review = bsMgr.GetReview(loginContext, reviewId);

            var workflowName = vaultContext.RetrieveDocumentWorkflow()?
                .FirstOrDefault(w => w.Value != null && w.Value.IndexOf(ui.ActionInviteToPRLabel, StringComparison.InvariantCultureIgnoreCase) >= 0).Key;
            if (string.IsNullOrEmpty(workflowName))
            {
                throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable,
                    "The Vault workflow '" + ui.ActionInviteToPRLabel + "' was not found.", reviewId.ToString());
            }

            // Vault user ids of the participants, by the prompt their role fills.
            var usersByParam = new Dictionary<string, List<string>>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var participant in bsMgr.ListParticipants(loginContext, reviewId, true, true))
            {
                var vaultUser = participant.SubjectDTO?.LoginSources?.FirstOrDefault(s => s.ExtSource == loginContext.SubjectExtSourceDTO.ExtSource);
                var param = RoleParam(ui, participant.Role);
                if (vaultUser == null || string.IsNullOrEmpty(param))
                {
                    continue;
                }
                if (!usersByParam.ContainsKey(param))
                {
                    usersByParam[param] = new List<string>();
                }
                usersByParam[param].Add("user:" + vaultUser.ExtRef);
            }

            var parameters = new List<LifeCycleActionParameter>();
            foreach (var prompt in vaultContext.RetrieveDocumentWorkflowDetails(workflowName) ?? new List<LifeCycleAction>())
            {
                if (string.Equals(prompt.Label, ui.ParamDueDate, StringComparison.InvariantCultureIgnoreCase))
                {
                    parameters.Add(new LifeCycleActionParameter(prompt.Name, review.EndDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), true));
                }
                else if (prompt.Label != null && usersByParam.TryGetValue(prompt.Label, out var users))
                {
                    parameters.Add(new LifeCycleActionParameter(prompt.Name, string.Join(",", users), true));
                }
            }

            var timeout = vault.WebRequestTimeout != null && vault.WebRequestTimeout.InviteToSelleTra > 0
                ? vault.WebRequestTimeout.InviteToSelleTra
                : VaultContext.WebRequestDefaultTimeOut;
            var result = vaultContext.InitiateDocumentWorkflow(ReviewVaultDocIds(bsMgr, loginContext, reviewId),
                ReviewTitleToDisplay(review.Title), workflowName, parameters, timeout);
            if (result != VaultContext.ExecuteWorkflowActionReturnStatus.Success)
            {
                throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable,
                    "Vault could not start the workflow '" + ui.ActionInviteToPRLabel + "': " + vaultContext.ErrorMessage, reviewId.ToString());
            }
        }

        /// <summary>
        /// The workflow prompt a review role fills: authors and author-contributors, contributors
        /// and super-contributors, reviewers and viewers.
        /// </summary>
        private static string RoleParam(VaultUISettings ui, string role)
        {
            switch ((role ?? "").ToLowerInvariant())
            {
                case "author":
                    return ui.ParamAuthors;
                case "author-contributor":
                    return ui.ParamAuthorContributors;
                case "contributor":
                    return ui.ParamContributors;
                case "super-contributor":
                    return ui.ParamSuperContributors;
                case "reviewer":
                    return ui.ParamReviewers;
                case "viewer":
                    return ui.ParamViewers;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Cancels a one-workflow review: its Vault documents are read first, the review is deleted
        /// (and purged when the first delete only flags it), then the documents are taken back out
        /// of SelleTra in Vault. Throws TaraUserException when Vault refuses.
        /// </summary>
        public static void DeleteOneWorkflowReview(LoginContext loginContext, BSInterface.BSInterface bsMgr, int reviewId)
        {
            var vaultContext = (VaultContext)loginContext.ExternalSession;
            var docIds = ReviewVaultDocIds(bsMgr, loginContext, reviewId);

            bsMgr.DeleteReview(loginContext, reviewId);
            var review = bsMgr.GetReview(loginContext, reviewId);
            if (review != null && review.Deleted == 1)
            {
                bsMgr.DeleteReview(loginContext, reviewId);
            }

            if (docIds.Length == 0)
            {
                return;
            }

            var lifecycle = vaultContext.RetrieveDocumentMetaData(docIds[0]).lifecycle;
            if (!ExecuteOneWorkflowUndoCreateSelleTraAndCancelSelleTra(loginContext, docIds, lifecycle))
            {
                throw new TaraUserException(TaraUserExceptionCode.DVSystemNotAvailable,
                    "The review was deleted, but Vault could not cancel SelleTra on its documents.", reviewId.ToString());
            }
        }

        #endregion

        #region Images

        /// <summary>
        /// Icon of a document by its file format name (images/ of the Vault pages).
        /// </summary>
        public static string GetImageURL(string fileFormatName)
        {
            var name = fileFormatName ?? "";
            if (name.StartsWith("MSWord")) return "images/word_document.gif";
            if (name.StartsWith("PDF")) return "images/viewable_rendition.gif";
            if (name.StartsWith("MSExce")) return "images/excel_document.gif";
            if (name.StartsWith("PowerP")) return "images/powerpoint_document.gif";
            if (new[] { "GIF", "JPEG", "PNG", "Bitmap", "ImageL" }.Any(name.StartsWith)) return "images/image_document.gif";
            if (name.StartsWith("XMLSou") || name.StartsWith("JavaSo")) return "images/source_document.gif";
            return "images/document.gif";
        }

        /// <summary>
        /// Logo of where a review document came from: uploaded locally or taken from Vault.
        /// </summary>
        public static string GetImageSourceURL(bool isLocalDocument)
        {
            return isLocalDocument ? "images/source_local.gif" : "images/source_vault.gif";
        }

        #endregion
    }
}
