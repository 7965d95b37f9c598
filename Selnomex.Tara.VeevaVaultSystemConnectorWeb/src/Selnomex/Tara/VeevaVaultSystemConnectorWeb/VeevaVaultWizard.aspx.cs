/*
 * Static page methods for a review wizard that read the login context from the ASP.NET session,
 * call the shared business-service manager `_sBsMgr` and the Vault session stored in that context,
 * and return JSON to client script. The search methods turn a page number into a first-row offset,
 * run the query, and then mark each returned document as selectable or not for the given review.
 * The add and delete methods change a review's documents and participants. Checkout references are
 * downgraded to get-only when the user lacks checkout rights. For Vault users, participant changes
 * are also copied into Vault document roles. `_sBsMgr` is a shared static that nothing here
 * assigns, so it must be set before any method is called.
 */
using Newtonsoft.Json;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.SessionState;
using System.Web.Services;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;

namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{
    /// <summary>
    /// Abstract, so it is reached through derived pages. Its static `[WebMethod]` members act as
    /// page methods, holding no instance state; everything per-user comes from the current HTTP
    /// session.
    /// </summary>
    public abstract class VaultWebMethods : TaraPage
    {
        /// <summary>
        /// One instance is shared by every request and thread. Every web method and helper below
        /// dereferences it without a null check.
        /// </summary>
        public static BSInterface.BSInterface _sBsMgr;
        /// <summary>
        /// A single logger for the class, named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns null when the session holds no `UserLoginSession`. Callers read members of the
        /// result straight away, so every method below needs a logged-in session.
        /// </summary>
        public static LoginContext GetLoginContext(System.Web.SessionState.HttpSessionState Session)
        {
            UserLoginSession userLoginSession = UserLoginSession.Get(new HttpSessionStateWrapper(Session));
            return userLoginSession == null ? null : userLoginSession.LoginContext;
        }

        [WebMethod]
        public static string getSelectableParticipants(int currentPage, int rowsDisplayedPerPage, string searchViewFilter, string searchSortBy, string searchText, string searchWorkgroup, int reviewId, string searchRole, bool includeVeevaUsers)
        {
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            string extSource = loginContext.SubjectExtSourceDTO.ExtSource;
            VaultReviewWizard vrw = new VaultReviewWizard(_sBsMgr, loginContext, extSource);
            // Converts a 1-based page number to a 0-based row offset. For example, page 1 with 20
            // rows gives 0, and page 3 with 20 rows gives 40.
            int session_firstRow = (currentPage - 1) * rowsDisplayedPerPage;
            // The search text is wrapped in asterisks as a contains-style wildcard, so "abc"
            // becomes "*abc*" and empty text becomes "**".
            VaultReviewWizard.ParticipantSet results = vrw.RetrieveSelectableParticipants(VaultReviewWizard.searchPartViewFilterFromString(searchViewFilter), "*" + searchText + "*", VaultReviewWizard.searchPartSortByFilterFromString(searchSortBy), session_firstRow, rowsDisplayedPerPage, reviewId, searchRole, includeVeevaUsers);

            return JsonConvert.SerializeObject(results);
        }

        [WebMethod]
        public static string getPage(string pageUrl, Boolean isReference, int reviewId)
        {
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            // The external session is cast straight to `VaultContext`. A login whose external
            // session is of another type throws here.
            VaultContext vaultContext = (VaultContext)loginContext.ExternalSession;
            VeevaVaultServer vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(loginContext.SubjectExtSourceDTO.ExtSource);
            VaultType vaultType = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetVaultType(vault.SearchCriteria.VaultType);
            
            // `pageUrl` is passed to the Vault session unchanged. Only the resulting document list
            // is post-processed.
            DocumentSet results = vaultContext.GetPage(pageUrl);
            // Selectable flags depend on the review and on whether the documents are being added
            // as references, so the same page can mark documents differently for reference and
            // review picks.
            results.DocumentList = VeevaVaultUtils.SetDocumentsSelectableStatuses(_sBsMgr, loginContext, vaultContext, vault, results.DocumentList, isReference, reviewId);

            return JsonConvert.SerializeObject(results);
        }


        [WebMethod]
        public static string getSelectableDocuments(int currentPage, int rowsDisplayedPerPage, string searchViewFilter, string searchSortBy, string searchText,
            string searchStatus, string searchDocType, string searchFilterCustom1, string searchFilterCustom2, Boolean isReference, int reviewId)
        {
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            VaultContext vaultContext = (VaultContext)loginContext.ExternalSession;
            VeevaVaultServer vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(loginContext.SubjectExtSourceDTO.ExtSource);
            VaultType vaultType = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetVaultType(vault.SearchCriteria.VaultType);
            // Only the text "false", in any letter case, turns binders off. Any other configured
            // value, including empty, leaves them in the results.
            Boolean returnBinders = (vault.SearchCriteria.ReturnBinders.ToLower() == "false" ? false : true);
            int session_firstRow = (currentPage - 1) * rowsDisplayedPerPage;

            DocumentSet results;

            // Up to two custom filters are matched by position to the configured
            // `SearchFilters[0]` and `[1]`. A value is dropped when it is empty or when fewer
            // filters are configured, so `searchFilterCustom2` is ignored if only one filter
            // exists.
            List<SelectedFilter> selectedFilters = new List<SelectedFilter>();
            if (vaultType.SearchFilters.Length > 0 && !string.IsNullOrEmpty(searchFilterCustom1))
            {
                selectedFilters.Add(new SelectedFilter(vaultType.SearchFilters[0].Catalog, vaultType.SearchFilters[0].SearchField, searchFilterCustom1));
            }
            if (vaultType.SearchFilters.Length > 1 && !string.IsNullOrEmpty(searchFilterCustom2))
            {
                selectedFilters.Add(new SelectedFilter(vaultType.SearchFilters[1].Catalog, vaultType.SearchFilters[1].SearchField, searchFilterCustom2));
            }

            // Only the AllDocuments and Favorites views use the text, document-type and status
            // criteria. Every other view takes the shorter overload, so `searchText`,
            // `searchDocType` and `searchStatus` have no effect there.
            if (searchViewFilter == VaultContext.SearchViewFilter.AllDocuments.ToString() || searchViewFilter == VaultContext.SearchViewFilter.Favorites.ToString())
            { 
                results = vaultContext.RetrieveDocuments(VaultContext.SearchViewFilterFromString(searchViewFilter), 
                    "*" + searchText + "*", searchDocType, VaultContext.SearchStatusFilterFromString(searchStatus), returnBinders, VaultContext.SearchSortByFilterFromString(searchSortBy), session_firstRow, rowsDisplayedPerPage, selectedFilters);
            }
            else
            {
                results = vaultContext.RetrieveDocuments(VaultContext.SearchViewFilterFromString(searchViewFilter), returnBinders, VaultContext.SearchSortByFilterFromString(searchSortBy), session_firstRow, rowsDisplayedPerPage, selectedFilters);
            }

            // Both post-processing steps run for every view. The filter list is adjusted using the
            // raw `searchViewFilter` string.
            results.DocumentList = VeevaVaultUtils.SetDocumentsSelectableStatuses(_sBsMgr, loginContext, vaultContext, vault, results.DocumentList, isReference, reviewId);
            results.SelectableFiltersList = VeevaVaultUtils.SetDocumentsSetsSelectableFilters(vault, vaultContext, results.SelectableFiltersList, searchViewFilter);

            return JsonConvert.SerializeObject(results);
        }

        [WebMethod]
        public static string getReviewDocuments(int reviewId)
        {
            var loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            // One row per document attached to the review. Each row is flattened below into a
            // light display object.
            var reviewDocumentDtoArray = _sBsMgr.ListReviewDocuments(loginContext, reviewId, true, true);
            var documents = new List<DisplayReviewDocument>();

            foreach (var reviewDocumentDTO in reviewDocumentDtoArray)
            {
                var documentDto = reviewDocumentDTO.DocumentDTO;
                string docPrepStatus;

                // Maps the conversion status code to localized text. "C" means success, "Q" means
                // processing and "F" means failed; any other code, including null, shows as an
                // empty string.
                switch (documentDto.ConvertStatus)
                {
                    case "C": docPrepStatus = Resources.VaultNewReview.DocPrepSuccess;
                        break;
                    case "Q": docPrepStatus = Resources.VaultNewReview.DocPrepProcessing;
                        break;
                    case "F": docPrepStatus = Resources.VaultNewReview.DocPrepFailed;
                        break;
                    default: docPrepStatus = "";
                        break;
                }

                // `external` is true when the business layer does not recognise the document as a
                // Vault document. This costs one extra call per listed document.
                documents.Add(new DisplayReviewDocument //Performance: We don't need all the crap on reviewDto.Document. We only need new object.
                {
                    id = reviewDocumentDTO.DocumentId,
                    fileName = documentDto.FileName,
                    title = documentDto.Title,
                    preparationStatusText = docPrepStatus,
                    type = documentDto.ReferenceOnly ? Resources.VaultNewReview.DocTypeReference : Resources.VaultNewReview.DocTypeReview,
                    contentType = documentDto.ContentType,
                    external = !VeevaVaultUtils.IsVaultDocument(_sBsMgr, loginContext, reviewDocumentDTO.DocumentId)
                });
            }
            return JsonConvert.SerializeObject(documents.ToArray());
        }

        /// <summary>
        /// Looks up the participant-type ("P") status code matching `status`. An unmatched code
        /// such as "Z" yields "Unknown status - Z" instead of throwing.
        /// </summary>
        private static string GetParticipantStatusDescription(string status)
        {
            // The full status-code list is fetched on every call, and `getReviewParticipants`
            // calls this once per participant.
            var statusCodes = _sBsMgr.ListStatusCodes();
            var participantStatus = statusCodes.FirstOrDefault(x => x.Status == status && x.StatusType == "P");

            return participantStatus == null ? "Unknown status - " + status : participantStatus.Description;
        }

        [WebMethod]
        public static string getReviewParticipants(int reviewId, string reviewType)
        {
            var loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            var participants = _sBsMgr.ListParticipants(loginContext, reviewId, true);
            var displayedParticipants = new List<DisplayReviewParticipant>();
            // Stats are fetched once for the whole review and then filtered per participant in the
            // loop.
            var commentStats = getCommentStats(_sBsMgr, loginContext, reviewId);
            // The comparison is case-sensitive, so only exactly "advanced" or "multiple" enable
            // the upgrade and downgrade flags below.
            var isMultiDoc = reviewType.Equals("advanced") || reviewType.Equals("multiple");

            foreach (ParticipantDTO part in participants)
            {
                // The wrapper is built only to produce the `FullNameAndSubteam` display name. It
                // is initialised with a null second argument.
                var ptd = new Selnomex.Tara.TaraWeb.Code.DTOWrappers.ParticipantDTOWrapper();
                ptd.init(part, null);
                // Because stats are grouped by subject, status and document, a participant's
                // comment total is the sum of all their rows. For example, rows of 3 and 2 give
                // "5". `downgradable` and `upgradable` can be true only in multi-document reviews,
                // for Super-Contributor and Contributor respectively.
                displayedParticipants.Add(new DisplayReviewParticipant
                {
                    objectId = part.ObjectId,
                    name = ptd.FullNameAndSubteam,
                    email = part.SubjectDTO.MailAddress,
                    role = part.Role,
                    summary = part.Summary ?? string.Empty,
                    status = GetParticipantStatusDescription(part.Status),
                    comments = commentStats.Where(c => c.SubjectId == part.SubjectId).Sum(x => x.Count).ToString(),
                    external = !VeevaVaultUtils.IsVaultUser(_sBsMgr, loginContext, part.SubjectId),
                    downgradable = ((part.Role.Equals("Super-Contributor")) & (isMultiDoc)),
                    upgradable = ((part.Role.Equals("Contributor")) & (isMultiDoc))
                });
            }

            return JsonConvert.SerializeObject(displayedParticipants.ToArray());
        }

        [WebMethod]
        public static string addReviewBinder(int reviewId, string extRef, bool isReference)
        {
            // The log prefix names `VaultNewReview` rather than this class. The same prefix is
            // used by the other mutating methods.
            log.Debug("VaultNewReview.addReviewBinder - reviewId " + reviewId.ToString() + ", extRef: " + extRef + ", isReference: " + isReference.ToString());

            string warningMessage = "";
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            string extSource = loginContext.SubjectExtSourceDTO.ExtSource;

            //Check the user has checkout privs on the binder or its documents
            string action = VeevaVaultUtils.CheckoutActionFromExtRef(extRef);
            // The binder itself is never uploaded. Only the documents listed inside it are added,
            // each as a separate review document.
            int binderVaultDocId = VeevaVaultUtils.DocIdFromExtRef(extRef);
            List<int> binderDocVaultIds = VeevaVaultUtils.DocumentIdsFromVaultBinder(binderVaultDocId, loginContext);

            // The current review documents are read once before the loop. Documents uploaded
            // during this loop are not in the snapshot, so duplicate checks compare only against
            // what existed beforehand.
            DocumentDTO[] reviewDocDtos = _sBsMgr.ListDocuments(loginContext, reviewId, true, true);

            foreach (int binderDocVaultId in binderDocVaultIds)
            {
                // Builds each document's reference by substituting its Vault id for the binder's
                // id in the binder reference text. For example, binder 12 and document 345 turn a
                // reference containing "12" into one containing "345".
                string docExtRef = extRef.Replace(binderVaultDocId.ToString(), binderDocVaultId.ToString());

                // A document whose reference already exists in the review is skipped. A localized
                // warning with its title is appended, separated by a literal backslash-n that
                // becomes a newline once the client parses the JSON.
                if (reviewDocDtos.Any(doc => doc.ExtRef == docExtRef))
                {
                    DocumentDTO existingDoc = reviewDocDtos.First(doc => doc.ExtRef == docExtRef);
                    warningMessage += string.Format(Resources.VaultNewReview.BinderDocumentAlreadyExists, existingDoc.Title) + "\\n";
                    continue;
                }

                // Checkout rights are checked per document, so one binder can yield a mix of
                // checkout and get-only references.
                if (action == "CHECKOUT")
                {
                    if (!VeevaVaultUtils.VaultUserHasCheckoutPrivsOnDoc(loginContext, binderDocVaultId)) //if they don't downgrade document to GET_ONLY in the extref
                    {
                        docExtRef = VeevaVaultUtils.ExtRefWithGetAction(docExtRef);
                        // This is an assignment, not an append: it replaces any duplicate warnings
                        // gathered so far, and later duplicates append after it.
                        warningMessage = Resources.VaultNewReview.GetOnlyPermissionMessage;
                    }
                }
                // A new wizard is created for each document in the binder.
                VaultReviewWizard vrw = new VaultReviewWizard(_sBsMgr, loginContext, extSource);
                vrw.UploadExternalDocument(docExtRef, extSource, reviewId, isReference);
            }

            // The JSON is built by hand, with `warningMessage` inserted as-is. This is what lets
            // the backslash-n separators above reach the client as JSON escapes.
            return "{\"warningMessage\":\"" + warningMessage + "\"}";
        }

        [WebMethod]
        public static string addReviewDocument(int reviewId, string extRef, bool isReference)
        {
            log.Debug("VaultNewReview.addReviewDocument - reviewId " + reviewId.ToString() + ", extRef: " + extRef + ", isReference: " + isReference.ToString());

            string warningMessage = "";
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            string extSource = loginContext.SubjectExtSourceDTO.ExtSource;

            //Check the user has checkout privs on the binder or its documents
            string action = VeevaVaultUtils.CheckoutActionFromExtRef(extRef);
            // Only "CHECKOUT" references are checked. References with any other action are
            // uploaded unchanged.
            if (action == "CHECKOUT")
            {
                int docVaultId = VeevaVaultUtils.DocIdFromExtRef(extRef);

                if (!VeevaVaultUtils.VaultUserHasCheckoutPrivsOnDoc(loginContext, docVaultId))
                {
                    extRef = VeevaVaultUtils.ExtRefWithGetAction(extRef); //actually let the call continue with the ExtRef downgraded to GET_ONLY, but feedback with a warning message
                    warningMessage = Resources.VaultNewReview.GetOnlyPermissionMessage;
                }
            }

            // The upload always runs, whether or not the reference was downgraded.
            VaultReviewWizard vrw = new VaultReviewWizard(_sBsMgr, loginContext, extSource);
            vrw.UploadExternalDocument(extRef, extSource, reviewId, isReference);
            
            return "{\"warningMessage\":\"" + warningMessage + "\"}";
        }

        [WebMethod]
        public static void deleteReviewDocument(int reviewId, int documentId, bool isVaultDocId)
        {
            // `documentId` is either a review document id or a Vault document id, depending on
            // `isVaultDocId`. Both forms are resolved below against the same list.
            log.Debug(string.Format("VaultNewReview.deleteReviewDocument - reviewId {0}, documentId: {1}, isVaultDocId: {2}", reviewId, documentId, isVaultDocId));

            try
            {
                LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
                //I put this in an delegate because otherwise it appears as a clickable item in the callstack and then the sheer amount of stuff
                //that has to be inserted into the binder collection object property model can really hang the client if they try to watch it.
                Func<ReviewDocumentDTO[]> getReviewDocumentsFunc = () =>
                {
                    log.Debug("Starting ListReviewDocuments.");
                    try
                    {
                        // If this call throws a `TaraUserException`, the lambda returns null, and
                        // the method then ends without deleting anything.
                        ReviewDocumentDTO[] result = _sBsMgr.ListReviewDocuments(loginContext, reviewId, false, true);
                        log.Debug("Finishing ListReviewDocuments.");
                        return result;
                    }
                    catch (TaraUserException) //Can happen if document no longer exists
                    {
                        log.Warn("Unable to ListReviewDocuments.");
                        return null;
                    }
                };
                ReviewDocumentDTO[] reviewDocumentDtos = getReviewDocumentsFunc();

                // No review documents could be read, so nothing is deleted and no Vault workflow
                // runs.
                if (reviewDocumentDtos == null)
                {
                    return;
                }

                // When a Vault id is given, it finds the review document whose reference parses to
                // that id. `FirstOrDefault` on ints yields 0 when there is no match, which the
                // next check treats as not found.
                int reviewDocId = !isVaultDocId
                    ? documentId
                    : reviewDocumentDtos.Where(reviewDoc => VeevaVaultUtils.DocIdFromExtRef(reviewDoc.DocumentDTO.ExtRef) == documentId)
                        .Select(reviewDoc => reviewDoc.DocumentId).FirstOrDefault();
                if (reviewDocId == 0)
                {
                    log.Warn(string.Format("No review document exist for document extRef: {0}", documentId));
                    return;
                }

                // The review document is removed before any Vault work. A failure in the Vault
                // steps below does not restore it.
                _sBsMgr.DeleteReviewDocument(loginContext, reviewId, reviewDocId);
                log.Debug(String.Format("Document {0} is removed from review {1}", reviewDocId, reviewId));

                // The reverse lookup uses the list read before the deletion, so the deleted
                // document can still be found there to recover its Vault id.
                int vaultDocId = isVaultDocId
                    ? documentId
                    : reviewDocumentDtos.Where(reviewDoc => reviewDoc.DocumentId == documentId).Select(reviewDoc => VeevaVaultUtils.DocIdFromExtRef(reviewDoc.DocumentDTO.ExtRef)).FirstOrDefault();
                if (vaultDocId == 0)
                {
                    log.Warn(String.Format("No vault document exist for review docId: {0}", documentId));
                    return;
                }

                // The code treats a parsed id of -1 as a document with no Vault id, so the Vault
                // workflow step is skipped.
                if (vaultDocId == -1)
                {
                    log.Debug(string.Format("Not a vault document."));
                    return;
                }

                string extSource = loginContext.SubjectExtSourceDTO.ExtSource;
                VeevaVaultServer vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(extSource);
                VaultContext vaultContext = (VaultContext)loginContext.ExternalSession;

                // The configured UI settings are passed along with the id. A null result ends the
                // method after the review deletion has already happened.
                DocumentReview dr = vaultContext.RetrieveDocumentReviewMetadata(vaultDocId, vault.VaultUISettings);

                if (dr == null)
                {
                    log.Warn(string.Format("Unable to RetrieveDocumentReviewMetadata for document extRef: {0}", vaultDocId));
                    return;
                }

                // The workflow runs only when the document's state matches the configured state
                // name, compared case-insensitively. The document id is re-parsed from the
                // metadata's own reference, and the lifecycle name comes from the same metadata.
                if (dr.status.Equals(vault.VaultUISettings.StateInCreateSelleTra, StringComparison.OrdinalIgnoreCase))
                {
                    //Version state is 'In Create Review Request'
                    VeevaVaultUtils.ExecuteOneWorkflowUndoCreateSelleTraAndCancelSelleTra(loginContext, new int[] { VeevaVaultUtils.DocIdFromExtRef(dr.extref) }, dr.lifecycle); //For some reason, this requires the lifecycle name to be passed in.
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and any exception, so the finish
                // line is always logged.
                log.Debug("VaultNewReview.deleteReviewDocument finished");
            }
        }

        // Adding for future use (re-ordering documents)
        [WebMethod]
        public static void sequenceUpReviewDocument(int reviewId, int documentId)
        {
            log.Debug("VaultNewReview.sequenceUpReviewDocument - reviewId " + reviewId.ToString() + ", documentId: " + documentId.ToString());

            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            // Only this document's `DocSequence` changes. Neighbouring documents are not
            // renumbered, and no lower bound is checked.
            DocumentDTO doc = _sBsMgr.GetDocument(loginContext, documentId, reviewId);
            doc.DocSequence--;
            _sBsMgr.SaveDocument(loginContext, doc, null, null);

            log.Debug("VaultNewReview.sequenceUpReviewDocument finished");
        }

        // Adding for future use (re-ordering documents)
        [WebMethod]
        public static void sequenceDownReviewDocument(int reviewId, int documentId)
        {
            log.Debug("VaultNewReview.sequenceDownReviewDocument - reviewId " + reviewId.ToString() + ", documentId: " + documentId.ToString());

            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            // This mirrors the method above but increments the sequence by one, with no upper
            // bound checked.
            DocumentDTO doc = _sBsMgr.GetDocument(loginContext, documentId, reviewId);
            doc.DocSequence++;
            _sBsMgr.SaveDocument(loginContext, doc, null, null);

            log.Debug("VaultNewReview.sequenceDownReviewDocument finished");
        }
        
        [WebMethod]
        public static string addReviewParticipant(int reviewId, int subjectId, string role)
        {
            // Fixes `isVaultUser` to false, so no Vault document role is touched.
            return addReviewParticipantVault(reviewId, subjectId, role, false);
        }

        [WebMethod]
        public static string addReviewParticipantVault(int reviewId, int subjectId, string role, bool isVaultUser)
        {
            log.Debug("VaultNewReview.addReviewParticipant - reviewId: " + reviewId.ToString() + ", subjectId: " + subjectId.ToString() + ", role: " + role);
            string warningMessage = "";
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            string extSource = loginContext.SubjectExtSourceDTO.ExtSource;
            // A missing review becomes a warning in the response, and `result` stays false, so the
            // Vault step below is skipped.
            ReviewDTO reviewDTO = _sBsMgr.GetReview(loginContext, reviewId);
            bool result = false;
            if (reviewDTO == null)
            {
                log.Debug("VaultNewReview.addReviewParticipant - reviewId " + reviewId.ToString() + " non longer exists");
                warningMessage = "Review " + reviewId.ToString() + " non longer exists.";
            }
            else
            {
                try
                {
                    WorkgroupDTO workgroupDto = _sBsMgr.GetWorkgroup(loginContext, reviewDTO.WorkgroupId);
                    VaultReviewWizard vrw = new VaultReviewWizard(_sBsMgr, loginContext, extSource);
                    // `result` comes only from `AddParticipant`. A caught exception leaves it
                    // false.
                    result = vrw.AddParticipant(subjectId, role, reviewId, reviewDTO, workgroupDto);
                }
                catch (TaraUserException ex)
                {
                    log.Debug("VaultNewReview.addReviewParticipant - reviewId " + reviewId.ToString() + ", subjectId: " + subjectId + "unable to add participant", ex.InnerException);
                    // Only `TaraUserException` is caught and turned into a warning. Any other
                    // exception propagates to the caller.
                    switch (ex.ExceptionCode)
                    {
                        case TaraUserExceptionCode.MaxUsersAllocatedToLicence:
                            warningMessage = "Licence exceeded error adding review participant, please contact support.";
                            break;
                        default:
                            warningMessage = "General error adding review participant, please contact support.";
                            break;
                    }
                }
            }

            // Vault role membership is changed only when the participant was actually added and
            // the caller marked the user as a Vault user.
            if (result && isVaultUser)
            {
                // Add user to document role
                int id = VeevaVaultUtils.GetReviewDocumentId(_sBsMgr, loginContext, reviewId);
                DocumentDTO doc = _sBsMgr.GetDocument(loginContext, id);
                int vaultDocId = VeevaVaultUtils.DocIdFromExtRef(doc.ExtRef);
                VeevaVaultServer vault = VeevaVaultSystemConnector.VeevaVaultSystemConnector.GetServerInfo(extSource);
                VaultContext vaultContext = (VaultContext)loginContext.ExternalSession;
                IDictionary<string, DocumentRole> roles = vaultContext.RetrieveDocumentRoles(vaultDocId.ToString());
                // The review role is mapped to a Vault role name and looked up in the document's
                // roles. A name missing from the dictionary makes the indexer throw
                // `KeyNotFoundException`.
                DocumentRole userRole = roles[PRRoleToVeevaRole(vault, role)];
                SubjectDTO subject = _sBsMgr.GetSubject(loginContext, subjectId, true);
                // The Vault user id is the `ExtRef` of the subject's login source for this
                // `extSource`, parsed as an unsigned 64-bit number. `First` throws if the subject
                // has no such login source.
                vaultContext.AddUserToDocumentRole(vaultDocId, ulong.Parse(subject.LoginSources.First(s => s.ExtSource == extSource).ExtRef), userRole.name);
            }
            log.Debug("VaultNewReview.addReviewParticipant finished");

            return "{\"warningMessage\":\"" + warningMessage + "\"}";
        }

        /// <summary>
        /// Maps a review role name to the configured Vault role, ignoring case. For example,
        /// "Super-Contributor" becomes "super-contributor" and selects `RoleSuperContributor`; an
        /// unrecognised role falls back to `vault.DefaultRole`.
        /// </summary>
        private static string PRRoleToVeevaRole(VeevaVaultServer vault, string role)
        {
            var reviewRole = vault.DefaultRole;
            switch (role.ToLowerInvariant())
            {
                case "reviewer":
                    reviewRole = vault.VaultUISettings.RoleReviewer;
                    break;
                case "author":
                    reviewRole = vault.VaultUISettings.RoleAuthor;
                    break;
                case "author-contributor":
                    reviewRole = vault.VaultUISettings.RoleAuthorContributor;
                    break;
                case "contributor":
                    reviewRole = vault.VaultUISettings.RoleContributor;
                    break;
                case "super-contributor":
                    reviewRole = vault.VaultUISettings.RoleSuperContributor;
                    break;
                case "viewer":
                    reviewRole = vault.VaultUISettings.RoleViewer;
                    break;
                default:
                    break;
            }

            return reviewRole;
        }

        [WebMethod]
        public static void deleteReviewParticipant(int reviewId, int userId, bool isParticipantId)
        {
            // Fixes `isVaultUser` to false, so only the review participant is deleted.
            deleteReviewParticipantVault(reviewId, userId, isParticipantId, false);
        }

        [WebMethod]
        public static void deleteReviewParticipantVault(int reviewId, int userId, bool isParticipantId, bool isVaultUser)
        {
            log.Debug("VaultNewReview.deleteReviewParticipant - reviewId " + reviewId.ToString() + ", userId: " + userId.ToString() + ", isParticipantId: " + isParticipantId.ToString());
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            int participantId;
            // `userId` means a participant id when `isParticipantId` is true, and a subject id
            // otherwise. Both paths end with `participantId` set and, for Vault users, `userId`
            // holding the subject id.
            if (isParticipantId)
            {
                participantId = userId;
                if (isVaultUser)
                {
                    // The Vault user is found below by subject id, read before the participant is deleted
                    userId = _sBsMgr.GetParticipant(loginContext, participantId, false).SubjectId;
                }
            }
            else
            {
                // Looks up the participant by review and subject, and reads `ObjectId` straight
                // from the result.
                var participant = _sBsMgr.GetParticipant(loginContext, reviewId, userId, false);
                participantId = participant.ObjectId;
            }
            // A participant id of -1 is treated as "none": nothing is deleted and the Vault step
            // is skipped.
            if(participantId > -1)
            {
                log.Debug("Deleting Participant participantId: " + participantId.ToString());
                _sBsMgr.DeleteParticipant(loginContext, participantId);
            }

            if (isVaultUser && participantId > -1)
            {
                // Remove user from document
                SubjectDTO subject = _sBsMgr.GetSubject(loginContext, userId, true);
                int id = VeevaVaultUtils.GetReviewDocumentId(_sBsMgr, loginContext, reviewId);
                DocumentDTO doc = _sBsMgr.GetDocument(loginContext, id);
                int vaultDocId = VeevaVaultUtils.DocIdFromExtRef(doc.ExtRef);
                // Removes the user from the review's single resolved Vault document. This runs
                // after the review participant has already been deleted.
                VeevaVaultUtils.DeleteUserFromDocument(loginContext, vaultDocId.ToString(), subject.LoginSources[0].ExtRef);                
            }

            log.Debug("VaultNewReview.deleteReviewParticipant finished");
        }

        [WebMethod]
        public static string upgradeReviewParticipant(int participantId)
        {
            log.Debug("VaultNewReview.upgradeReviewParticipant participantId: " + participantId.ToString());
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);

            string warningMessage = "";

            try
            {
                var participant = _sBsMgr.GetParticipant(loginContext, participantId, false);
                if (participant != null)
                {
                    // Only a Contributor is upgraded. Any other role, or a missing participant,
                    // returns an empty warning and makes no change.
                    if (participant.Role == "Contributor")
                    {
                        log.Debug("Role changing to Super-Contributor");
                        participant.Role = "Super-Contributor";
                        _sBsMgr.SaveParticipant(loginContext, participant);
                    }
                }
            }
            catch (TaraUserException ex)
            {
                log.Debug("VaultNewReview.upgradeReviewParticipant - participantId " + participantId.ToString(), ex.InnerException);
                switch (ex.ExceptionCode)
                {
                    case TaraUserExceptionCode.MaxUsersAllocatedToLicence:
                        warningMessage = "Licence exceeded error upgrading participant, please contact support.";
                        break;
                    default:
                        warningMessage = "General error upgrading participant, please contact support.";
                        break;
                }
            }
            log.Debug("VaultNewReview.upgradeReviewParticipant finished");

            // The response has the same hand-built `warningMessage` shape as the add methods.
            return "{\"warningMessage\":\"" + warningMessage + "\"}";
        }

        [WebMethod]
        public static void downgradeReviewParticipant(int participantId)
        {
            log.Debug("VaultNewReview.downgradeReviewParticipant participantId: " + participantId.ToString());
            LoginContext loginContext = GetLoginContext(System.Web.HttpContext.Current.Session);
            // There is no exception handling here, so failures reach the client as a page-method
            // error, not as a warning.
            var participant = _sBsMgr.GetParticipant(loginContext, participantId, false);
            if (participant != null)
            {
                // Only a Super-Contributor is downgraded. Other roles are left unchanged without
                // any message.
                if (participant.Role == "Super-Contributor")
                {
                    log.Debug("Role changing to Contributor");
                    participant.Role = "Contributor";
                    _sBsMgr.SaveParticipant(loginContext, participant);
                }
            }
            log.Debug("VaultNewReview.downgradeReviewParticipant finished");
        }

        /// <summary>
        /// Public fields are serialized under their own lowercase names, which become the JSON keys
        /// the client reads from `getReviewDocuments`.
        /// </summary>
        public class DisplayReviewDocument
        {
            public int id;
            public string fileName;
            public string title;
            public string preparationStatusText;
            public string type;
            public string contentType;
            public bool external;
        }

        /// <summary>
        /// This is the JSON row shape returned by `getReviewParticipants`. `comments` is sent as a
        /// string.
        /// </summary>
        public class DisplayReviewParticipant
        {
            public int objectId;
            public string name;
            public string email;
            public string role;
            public string status;
            public string comments;
            public string summary;
            public bool external;
            public bool downgradable;
            public bool upgradable;
        }

        /// <summary>
        /// For a compound review, the stats come from the last child review in list order whose
        /// status is neither "N" nor "H". If no child qualifies, the parent review is used.
        /// </summary>
        private static IEnumerable<CommentStatsDTO> getCommentStats(BSInterface.BSInterface bsMgr, LoginContext loginContext, int reviewId)
        {
            var review = bsMgr.GetReview(loginContext, reviewId);
            var prReview = review;
            if (review.IsCompound)
            {
                var childReviews = WebUtils.ListChildReviews(bsMgr, loginContext, reviewId, true);

                foreach (var rev in childReviews)
                {
                    if (rev.Status != "N" && rev.Status != "H")
                    {
                        prReview = rev;
                    }
                }
            }

            // The request groups by subject, status and document, so each returned row counts one
            // combination, and callers must sum rows for a per-subject total.
            var commentStatsParams = new CommentStatsParamsDTO
            {
                ListCommentParamsDTO = new ListCommentParamsDTO(),
                GroupBySubjectId = true,
                GroupByStatus = true,
                GroupByDocumentId = true
            };
            // Only head comments are counted. `ModificationCount` is set to -1, and the review id
            // is the one chosen above.
            commentStatsParams.ListCommentParamsDTO.HeadCommentsOnly = true;
            commentStatsParams.ListCommentParamsDTO.ReviewId = prReview.ObjectId;
            commentStatsParams.ListCommentParamsDTO.ModificationCount = -1;
            return bsMgr.GetCommentStats(loginContext, commentStatsParams);
        }
    }
}
