/*
 * Builds and checks a request to start a review of a Vault document, and later keeps an existing
 * review's participants in line with Vault. The long constructor loads the document (or, for the
 * multiple type, a main document plus its sub documents), participants derived from Vault document
 * roles, the user's culture and two workgroups. ValidateData or ValidateDataOneWorkflow then run a
 * series of checks that all report through AppendValidationStatus, which builds one overall
 * status, a headline message and a list of failure texts. Permission checks first copy workgroup
 * memberships from the mapped workgroup into the all-users workgroup and then test permissions
 * there. ResyncParticipants and the two CheckParticipantsMatch methods compare review participants
 * with Vault roles or workflow tasks, either changing the participants or only reporting that a
 * sync is needed, while the binder methods run Vault lifecycle actions.
 */
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.SystemConnector;
using static Selnomex.Tara.BSInterface.Workgroups;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Rdb;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using static Selnomex.Tara.BSInterface.Subjects;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using static Selnomex.Tara.VeevaVaultSystemConnector.Context.VaultContext;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    /// <summary>
    /// Validation methods change instance fields in place (status, failure list, participants,
    /// owner role), so a second validation run on the same instance builds on the state the first
    /// run left.
    /// </summary>
    public class VaultReviewTemplate
    {
        protected static readonly ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Review type values are compared case sensitively. RetrieveReviewParticipants collects
        /// only reviewers for simple, and every role kind for advanced and multiple.
        /// </summary>
        public const string NEW_REVIEW_TYPE_SIMPLE = "simple";
        public const string NEW_REVIEW_TYPE_ADVANCED = "advanced";
        public const string NEW_REVIEW_TYPE_MULTIPLE = "multiple";

        /// <summary>
        /// Overall validation states as ranked by AppendValidationStatus: PENDING means nothing has
        /// reported yet, FAILURE is never replaced, and WARNING gives way only to FAILURE.
        /// </summary>
        public const string STATUS_PENDING = "PENDING";
        public const string STATUS_SUCCESS = "SUCCESS";
        public const string STATUS_WARNING = "WARNING";
        public const string STATUS_FAILURE = "FAILURE";
        /// <summary>
        /// Headline texts are loaded from resources per instance. The singular form is used for the
        /// first failure or warning, and the plural form once a second one of the same kind
        /// arrives.
        /// </summary>
        public string MESSAGE_TEXT_SUCCESS = App_GlobalResources.VaultReviewTemplate.messageTextSuccess;
        string MESSAGE_TEXT_FAILURE = App_GlobalResources.VaultReviewTemplate.messageTextFailure;
        string MESSAGE_TEXT_FAILURE_PLURAL = App_GlobalResources.VaultReviewTemplate.messageTextFailurePlural;
        string MESSAGE_TEXT_WARNING = App_GlobalResources.VaultReviewTemplate.messageTextWarning;
        string MESSAGE_TEXT_WARNING_PLURAL = App_GlobalResources.VaultReviewTemplate.messageTextWarningPlural;

        protected BSInterface.BSInterface _BsMgr;
        protected LoginContext _LoginCtx;
        private VaultContext _VaultCtx;
        private string _ExtSource;            // PR Server
        private string _NewReviewType;        // simple, advanced, multiple
        private string _ReviewTitle = null;   // eg: "Readme.txt (v 0.1) review"
        private DateTime _EndDate;            // 8th Sep 2015

        /// <summary>
        /// Review owner's subject id. SanityCheckOwner removes it from the participant list, and
        /// CheckForDuplicateReview uses it as the owner filter.
        /// </summary>
        private int _OwnerSubjectId;          // 7657
        /// <summary>
        /// SanityCheckOwner changes it to Owner-Contributor when the owner also holds a role whose
        /// name contains Contributor.
        /// </summary>
        private string _OwnerRole;            // "Owner"
        private VaultReviewDocument _ReviewDocument;
        /// <summary>
        /// Participants derived from Vault roles. Entries with a SubjectId of zero or less are
        /// Vault users with no matching subject, and CheckPermissions reports them.
        /// </summary>
        private VaultReviewParticipant[] _ReviewParticipants;

        /// <summary>
        /// The long constructor sets it to PENDING. After that, only AppendValidationStatus changes
        /// it.
        /// </summary>
        private string _ValidationStatus;
        /// <summary>
        /// Texts from every failing check, plus warning texts and any non-empty success note.
        /// ValidationFailures exposes them as a copy.
        /// </summary>
        private List<string> _ValidationFailures = new List<string>();
        private string _ValidationMessage;
        /// <summary>
        /// RetrieveReviewParticipants sets this when the participant count reaches the configured
        /// maximum. Both validators turn it into a failure.
        /// </summary>
        private bool _MaxParticipantsReached = false;

        /// <summary>
        /// Source workgroup whose memberships ReplicateWorkgroupMember copies. When it is null,
        /// validation fails before any permission or duplicate check.
        /// </summary>
        private WorkgroupDTO _MappedWorkgroupDTO;
        /// <summary>
        /// All-users workgroup that receives the copied memberships. CREATEREVIEW and role
        /// permissions are tested here, and duplicate reviews are searched here.
        /// </summary>
        private WorkgroupDTO _WorkgroupDTO;
        private CultureInfo _Culture;
        /// <summary>
        /// For the multiple type: the main document at index 0, followed by the sub documents that
        /// are in the ready state. Null for other types.
        /// </summary>
        private List<DocumentReview> _DocumentReview;

        public BSInterface.BSInterface BsMgr => _BsMgr;

        public string ExtSource => _ExtSource;

        public string NewReviewType => _NewReviewType;

        public string ReviewTitle => _ReviewTitle;

        public DateTime EndDate => _EndDate;

        public int OwnerSubjectId => _OwnerSubjectId;

        public string OwnerRole => _OwnerRole;

        public VaultReviewDocument ReviewDocument => _ReviewDocument;

        public VaultReviewParticipant[] ReviewParticipants => _ReviewParticipants;

        public string ValidationStatus => _ValidationStatus;

        public string ValidationMessage => _ValidationMessage;

        /// <summary>
        /// Returns a new array on each call, so callers cannot change the internal list through it.
        /// </summary>
        public string[] ValidationFailures => _ValidationFailures.ToArray();

        public WorkgroupDTO MappedworkgroupDto => _MappedWorkgroupDTO;

        public WorkgroupDTO WorkgroupDto => _WorkgroupDTO;

        public CultureInfo Culture => _Culture;

        public List<DocumentReview> DocumentReview => _DocumentReview;

        /// <summary>
        /// Set when sub documents were dropped for being in the wrong state.
        /// ValidateDataOneWorkflow then adds a note to its success message.
        /// </summary>
        bool _IsSubDocumentNotInCorrectState = false;
        
        //Constructor to create the template
        public VaultReviewTemplate(BSInterface.BSInterface bsManager, LoginContext loginContext, string extSource)
        {
            _BsMgr = bsManager;
            _LoginCtx = loginContext;
            // The cast requires the login's external session to be a VaultContext. Any other
            // session type throws InvalidCastException here.
            _VaultCtx = (VaultContext)loginContext.ExternalSession;
            _ExtSource = extSource;
        }


        //Constructor to retrieve template from PR and Selletra prior to created
        public VaultReviewTemplate(BSInterface.BSInterface bsManager, LoginContext loginContext, string extSource, string docid, string newreviewtype, string title, string duedate, int ownersubjectid) : this(bsManager, loginContext, extSource)
        {
            log.Debug("Getting Vault review template for " + extSource + ", document id: " + docid + ", type: " + newreviewtype + ", duedate: " + duedate + ", ownerid: " + ownersubjectid);

            _NewReviewType = newreviewtype;
            _ReviewTitle = VeevaVaultUtils.ReviewTitleFromDisplay(title, DateTime.Now);
            // The due date arrives as yyyy-MM-dd and becomes the last minute of that day: midnight
            // plus one day minus one minute gives 23:59. A review due today therefore passes the
            // future-date check until then. Any other format makes ParseExact throw
            // FormatException.
            _EndDate = DateTime.ParseExact(duedate, "yyyy-MM-dd", null).AddDays(1).AddMinutes(-1);
            _OwnerSubjectId = ownersubjectid;
            _OwnerRole = "Owner";            // Hard coded for now, may change to Owner-Contributor below if user is also a contributor in the review

            log.Debug("SelleTra type is " + newreviewtype);
            // The comparison is case sensitive, so only the exact lowercase value selects the
            // multi-document path.
            if (newreviewtype.Equals(NEW_REVIEW_TYPE_MULTIPLE))
            {
                // For this type, docid is the main document's numeric id. A non-numeric value
                // throws FormatException.
                int mainDocumentId = int.Parse(docid);
                _DocumentReview = _VaultCtx.GetDocumentsFromPrepareSelleTra(mainDocumentId);

                if (_DocumentReview == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.GenericUserError, 
                        $"Document {mainDocumentId} not able to find in Veeva envelope object.", 
                        mainDocumentId.ToString());
                }

                // First throws InvalidOperationException when the returned list does not contain
                // the main document itself.
                var mainDocument = _DocumentReview.First(x => x.Id == mainDocumentId);
                VeevaVaultServer vault = VeevaVaultSystemConnector.GetServerInfo(ExtSource);
                // Only sub documents are state-checked here. The main document keeps its place
                // whatever its state; the validators check it later through
                // _ReviewDocument.Status.
                var subDocumentNotInCorrectState = _DocumentReview
                    .Where(x=>x.Id!=mainDocumentId && x.status != vault.VaultUISettings.StateReadyForSelleTra)
                    .ToList();

                if (subDocumentNotInCorrectState.Any())
                {
                    log.Debug("Sub Document id " 
                        + subDocumentNotInCorrectState.Select(x=>x.Id).Join(",") 
                        + " not in correct state 'Ready for SelleTra'.");
                    // After removal, the lock and duplicate checks and the review cover only the
                    // ready sub documents. The flag records that something was dropped.
                    _DocumentReview.RemoveAll(x=>subDocumentNotInCorrectState.Select(y=>y.Id).Contains(x.Id));
                    _IsSubDocumentNotInCorrectState = true;
                }
                
                // Moves the main document to the front so index 0 always holds it. For example,
                // the order sub A, main, sub B becomes main, sub A, sub B.
                if (_DocumentReview.IndexOf(mainDocument) != 0)
                {
                    _DocumentReview.Remove(mainDocument);
                    _DocumentReview.Insert(0, mainDocument);
                }

                // The document type mapping decides whether the document is checked out or only
                // fetched. With no mapping the mode defaults to GET, which
                // CheckDocumentLockPermission treats as needing no lock.
                string checkOutMode = _BsMgr.GetDocTypeMapping(_LoginCtx, _ExtSource, mainDocument.format, FileUtils.SanitizeFileName(mainDocument.name)) ?? "GET";
                _ReviewDocument = new VaultReviewDocument(mainDocument.Id, mainDocument.name, mainDocument.format, mainDocument.majorversion, mainDocument.minorversion, checkOutMode, mainDocument.islocked, mainDocument.status);
            }
            else
            {
                // Other types load the metadata of a single document from Vault.
                _ReviewDocument = RetrieveReviewDocument(docid);
            }

            // Participants always come from the main document's roles, including for the multiple
            // type. This call can set _MaxParticipantsReached, which the validators read later.
            _ReviewParticipants = RetrieveReviewParticipants(docid, false, out IDictionary<string, DocumentRole> allVeevaRoles);
            _Culture = VeevaVaultUtils.GetUserCulture(_VaultCtx);
            // Either workgroup lookup may give null. A missing mapped workgroup fails validation
            // directly, and a missing all-users workgroup makes ReplicatePR_VaultUIMembersToAll
            // report failure.
            _MappedWorkgroupDTO = VeevaVaultUtils.GetMappedWorkgroup(_BsMgr, loginContext);
            _WorkgroupDTO = VeevaVaultUtils.GetAllUsersWorkgroup(_BsMgr, _LoginCtx);

            // The status must be PENDING before validation, because the validators grant success
            // only if it is still PENDING after every check.
            _ValidationStatus = STATUS_PENDING;
            _ValidationMessage = "";

            log.Debug("Finish getting Vault review template.");
        }


        // Check due date in future, check subject/role exists and permissions in SelleTra, setup tara workgroup
        public bool ValidateData()
        {
            // Every check runs even after an earlier one fails, so all problems are reported
            // together. Each check only appends to the validation state, and the result is true
            // only when nothing moved the status off PENDING.
            log.Debug("Validating data in review template, doc id: " + _ReviewDocument.Id);

            bool validatedSuccessfully = false;

            VeevaVaultServer vault = VeevaVaultSystemConnector.GetServerInfo(ExtSource);
            // The accepted list holds only the ready state, so the else branch below is reached
            // only for documents in that state.
            List<string> checkOutStates = new List<string> { vault.VaultUISettings.StateReadyForSelleTra };

            /* *****Check MappedWorkgroup exists - Please Contact Your System Administrator for assistance. *****  */
            if (_MappedWorkgroupDTO == null)
            {
                // A missing mapped workgroup skips the state, permission and duplicate checks,
                // since CheckPermissions copies memberships out of that workgroup.
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource1 + VeevaVaultSystemConnector.GetVaultWorkgroupName(vault.VaultUISettings.MappedWorkgroup, vault.DisplayName) + App_GlobalResources.VaultReviewTemplate.TemplateResource2);
            }

            /* *****Check document status ***** */
            else if (!checkOutStates.Contains(_ReviewDocument.Status))
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource3 + _ReviewDocument.Status + App_GlobalResources.VaultReviewTemplate.TemplateResource4);
            }
            else
            {
                /* *****Check user has review permission and permissions on Participants in SelleTra ***** */
                CheckPermissions(vault);

                /* ***** Duplicate review check ***** */
                if (_ReviewDocument.Status == vault.VaultUISettings.StateReadyForSelleTra)
                {
                    // With false, the duplicate search is limited to open reviews with the same
                    // display title that hold this one document.
                    CheckForDuplicateReview(false);
                }
            }

            /* ***** Duedate in future? ***** */
            log.Debug("Checking due date in future");
            // Compared with local current time; the end date already sits at 23:59 of the due day.
            if (_EndDate < DateTime.Now)
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource13 + _EndDate.ToString(_Culture.DateTimeFormat.ShortDatePattern) + App_GlobalResources.VaultReviewTemplate.TemplateResource14);
            }

            // Runs whatever happened above, including when the mapped workgroup is missing.
            CheckDocumentLockPermission();

            /* **** Check the maximum number of participants for the review **** */
            log.Debug("Checking maximum number of review participants");
            if (_MaxParticipantsReached)
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource18 + vault.VaultUISettings.MaxParticipantsPerReview + App_GlobalResources.VaultReviewTemplate.TemplateResource19);
            }

            // Runs after CheckPermissions, so the owner is still in the participant list while
            // memberships are copied and permissions tested. Afterwards the owner is no longer a
            // participant.
            SanityCheckOwner();

            log.Debug("Setting post validation status");
            if (ValidationStatus == STATUS_PENDING)        // If validation status hasn't been changed so far 
            {
                AppendValidationStatus(STATUS_SUCCESS);
                validatedSuccessfully = true;
            }
            log.Debug("Validating review template complete for doc id: " + _ReviewDocument.Id);
            return validatedSuccessfully;
        }

        /// <summary>
        /// Same checks as ValidateData, for the multi-document path. The state test compares
        /// directly with the ready state, duplicates are sought for every document in
        /// _DocumentReview whatever the review title, and a success may carry a note about dropped
        /// sub documents.
        /// </summary>
        public bool ValidateDataOneWorkflow()
        {
            log.Debug($"Start validating data One Workflow in review template, doc id:{_ReviewDocument.Id}.");

            bool validatedSuccessfully = false;

            VeevaVaultServer vault = VeevaVaultSystemConnector.GetServerInfo(ExtSource);
            
            /* *****Check MappedWorkgroup exists - Please Contact Your System Administrator for assistance. *****  */
            if (_MappedWorkgroupDTO == null)
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource1 
                                                       + VeevaVaultSystemConnector.GetVaultWorkgroupName(vault.VaultUISettings.MappedWorkgroup, vault.DisplayName) 
                                                       + App_GlobalResources.VaultReviewTemplate.TemplateResource2);
            }

            /* *****Check document status ***** */
            else if (!_ReviewDocument.Status.Equals(vault.VaultUISettings.StateReadyForSelleTra))
            {
                // The status is compared exactly and case sensitively with the configured ready
                // state.
                AppendValidationStatus(STATUS_FAILURE, 
                    App_GlobalResources.VaultReviewTemplate.TemplateResource3 
                    + _ReviewDocument.Status 
                    + App_GlobalResources.VaultReviewTemplate.TemplateResource4);
            }
            else
            {
                /* *****Check user has review permission and permissions on Participants in SelleTra ***** */
                CheckPermissions(vault);

                /* ***** Duplicate review check ***** */
                CheckForDuplicateReview(true);
            }

            /* ***** Duedate in future? ***** */
            log.Debug("Checking due date in future");
            if (_EndDate < DateTime.Now)
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource13 + 
                    _EndDate.ToString(_Culture.DateTimeFormat.ShortDatePattern) + App_GlobalResources.VaultReviewTemplate.TemplateResource14);
            }

            /* **** Check the maximum number of participants for the review **** */
            log.Debug("Checking maximum number of review participants.");
            if (_MaxParticipantsReached)
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource18 + 
                    vault.VaultUISettings.MaxParticipantsPerReview + App_GlobalResources.VaultReviewTemplate.TemplateResource19);
            }

            SanityCheckOwner();

            // The lock check reads only documents, so running it after the owner is removed from
            // the participants does not change its result.
            CheckDocumentLockPermission();

            log.Debug($"Setting post validation status. ValidationStatus={ValidationStatus}");
            //If validation status hasn't been changed so far 
            if (ValidationStatus == STATUS_PENDING)
            {
                // The note names the ready state and is passed with SUCCESS, so
                // AppendValidationStatus stores it in ValidationFailures even though validation
                // passed. An empty string adds nothing.
                string messageWithWarning = _IsSubDocumentNotInCorrectState 
                    ? string.Format(App_GlobalResources.VaultReviewTemplate.messageTextSubDocumentNotInCorrectState, vault.VaultUISettings.StateReadyForSelleTra)
                    : string.Empty;
                AppendValidationStatus(STATUS_SUCCESS, messageWithWarning);
                validatedSuccessfully = true;
            }
            log.Debug($"Finish validation data One Workflow in review template. validatedSuccessfully: {validatedSuccessfully}");

            return validatedSuccessfully;
        }

        /// <summary>
        /// Promotes the owner to Owner-Contributor when Vault gave the owner any role containing
        /// Contributor (Contributor, Author-Contributor or Super-Contributor), using a
        /// case-sensitive match. Every participant entry for the owner is then dropped, so the list
        /// holds only non-owner subjects. For example, an owner listed as Reviewer stays Owner and
        /// is simply removed.
        /// </summary>
        private void SanityCheckOwner()
        {
            log.Debug("Checking owner isn't also a participant");
            if (ReviewParticipants.Count(p => p.SubjectId == _OwnerSubjectId && p.Role.Contains("Contributor")) > 0)
            {
                _OwnerRole = "Owner-Contributor";
            }
            List<VaultReviewParticipant> participants = ReviewParticipants.ToList();
            participants.RemoveAll(p => p.SubjectId == _OwnerSubjectId);
            _ReviewParticipants = participants.ToArray();
        }

        /// <summary>
        /// For single-document types, probes whether a lock can be taken by creating one in Vault
        /// and deleting it at once; each failure kind gets its own message. For the multiple type
        /// no lock is taken: only the islocked flag read earlier is checked, and only for documents
        /// whose mapping says CHECKOUT.
        /// </summary>
        private void CheckDocumentLockPermission()
        {
            log.Debug("Start checking document(s) lock permission. ReviewType=" + _NewReviewType);
            if (_NewReviewType != NEW_REVIEW_TYPE_MULTIPLE)
            {
                // The mode comparison ignores case. Any mode other than CHECKOUT, including the
                // GET default, needs no lock.
                if (!_ReviewDocument.CheckoutMode.Equals("CHECKOUT", StringComparison.InvariantCultureIgnoreCase))
                {
                    log.Debug("Finish checking document(s) lock permission. Document checkout mode is get only.");
                    return;
                }
                // A LockReturnStatus value not listed below adds nothing.
                switch (_VaultCtx.CreateDocumentLock(_ReviewDocument.Id))
                {
                    case LockReturnStatus.Success:
                        // The probe lock is released right away, so validation does not leave the
                        // document locked.
                        _VaultCtx.DeleteDocumentLock(_ReviewDocument.Id);
                        log.Debug("Checked out possible.");
                        break;
                    case LockReturnStatus.Failure:
                        AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource15);
                        break;
                    case LockReturnStatus.AlreadyLocked:
                        AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource16);
                        break;
                    case LockReturnStatus.InsufficientAccess:
                        AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource17);
                        break;
                }
            }
            else
            {
                foreach (var docReview in _DocumentReview)
                {
                    // The mode is looked up per document, because each may map to a different
                    // type.
                    string checkOutMode = _BsMgr.GetDocTypeMapping(_LoginCtx, _ExtSource, docReview.format, FileUtils.SanitizeFileName(docReview.name)) ?? "GET";
                    if (!checkOutMode.Equals("CHECKOUT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        log.Debug($"Document {docReview.Id} checkout mode is get only.");
                    }
                    else
                    {
                        // Each locked checkout document adds its own failure naming that document.
                        if (docReview.islocked)
                        {
                            AppendValidationStatus(STATUS_FAILURE,
                                string.Format(App_GlobalResources.VaultReviewTemplate.messageTextDocumentIsLocked,
                                    docReview.name));
                        }
                    }
                }
            }
            log.Debug("Finish checking document(s) lock permission.");
        }

        /// <summary>
        /// Searches the owner's non-deleted reviews in the all-users workgroup for an open review
        /// that already holds the same document. A null workgroup skips the check. A review counts
        /// as open while its CompleteDate is still DateTime.MinValue.
        /// </summary>
        private void CheckForDuplicateReview(bool checkAllDocument)
        {
            log.Debug($"Start checking for duplicate reviews. CheckAllDocument={checkAllDocument}");
            if (_WorkgroupDTO == null)
            {
                return;
            }
            ListReviewDTO listReview = new ListReviewDTO
            {
                WorkgroupId = _WorkgroupDTO.ObjectId,
                IncludeDeletedReviews = false,
                OwnerId = _OwnerSubjectId
            };

            var reviews = _BsMgr.ListReviews(_LoginCtx, listReview);
            foreach (var review in reviews)
            {
                if (!checkAllDocument)
                {
                    // Both titles pass through ReviewTitleToDisplay before they are compared, so
                    // stored titles are matched in their display form.
                    if (review.CompleteDate != DateTime.MinValue || VeevaVaultUtils.ReviewTitleToDisplay(review.Title) != VeevaVaultUtils.ReviewTitleToDisplay(_ReviewTitle))
                        continue;
                    var reviewDocuments = _BsMgr.ListReviewDocuments(_LoginCtx, review.ObjectId, false, true);
                    // Both ext refs pass through ExtRefWithoutCheckoutAction before comparison,
                    // and the review document's source must also equal _ExtSource. Documents
                    // without an ext ref are ignored.
                    if (reviewDocuments.Where(reviewDoc => reviewDoc.DocumentDTO.ExtRef != null)
                        .Any(reviewDoc => (VeevaVaultUtils.ExtRefWithoutCheckoutAction(reviewDoc.DocumentDTO.ExtRef) == VeevaVaultUtils.ExtRefWithoutCheckoutAction(GetDocumentExtRef()) 
                                           && reviewDoc.DocumentDTO.ExtSource.Equals(_ExtSource))))
                    {
                        AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource11 
                                                               + VeevaVaultUtils.ReviewTitleToDisplay(review.Title) 
                                                               + App_GlobalResources.VaultReviewTemplate.TemplateResource12);
                        // One failure is enough in this mode, so the search stops at the first
                        // matching review.
                        break;
                    }
                }
                else
                {
                    if (review.CompleteDate != DateTime.MinValue)
                    {
                        continue;
                    }
                    var reviewDocuments = _BsMgr.ListReviewDocuments(_LoginCtx, review.ObjectId, false, true);
                    // Collects the request's documents whose reduced ext ref appears among this
                    // review's documents from the same source. The review's ext ref list is
                    // rebuilt for each candidate document.
                    var listExtRef = _DocumentReview.Where(
                                                x => reviewDocuments
                                                    .Where(y => y.DocumentDTO.ExtRef != null && y.DocumentDTO.ExtSource.Equals(_ExtSource))
                                                    .Select(y => VeevaVaultUtils.ExtRefWithoutCheckoutAction(y.DocumentDTO.ExtRef)).ToList()
                                                    .Contains(VeevaVaultUtils.ExtRefWithoutCheckoutAction(x.extref)))
                                         .ToList();
                    // There is no break here: each document found in each open review adds its own
                    // failure. One document held by two reviews gives two messages.
                    foreach (var docReview in listExtRef)
                    {
                        AppendValidationStatus(STATUS_FAILURE,
                            string.Format(App_GlobalResources.VaultReviewTemplate.messageTextDocumentExistInReview,
                                VeevaVaultUtils.ReviewTitleToDisplay(review.Title), docReview.name));
                    }
                }
            }
            log.Debug("Finish checking for duplicate reviews");
        }
        
        /// <summary>
        /// Copies memberships into the all-users workgroup, then checks the owner's right to create
        /// reviews there and each participant's role permission. Unmatched and unauthorised users
        /// are gathered into two name lists, and each list becomes at most one failure.
        /// </summary>
        private void CheckPermissions(VeevaVaultServer vault)
        {
            /* ***** Ensure the workgroup contains all the possible users so we can add the current user ***** */
            log.Debug("Replicating the PR_VaultUI members in PR_VaultUIAll");
            if (!ReplicatePR_VaultUIMembersToAll())
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource1 +
                    VeevaVaultSystemConnector.GetVaultWorkgroupName(vault.VaultUISettings.MappedWorkgroup, vault.DisplayName) +
                    App_GlobalResources.VaultReviewTemplate.TemplateResource20);
                // Without the all-users workgroup nothing below can be tested, so the method stops
                // after one failure.
                return;
            }

            /* ***** Check owner has permission to create the review ***** */
            log.Debug("Checking owner has permission to create the review");
            // A workgroup counts only if its id equals the all-users workgroup's id; any other
            // CREATEREVIEW workgroup does not help.
            WorkgroupDTO[] workgroupsAllowedToCreateReviews = _BsMgr.ListWorkgroupsForSubject(_LoginCtx, _OwnerSubjectId, "CREATEREVIEW", true);
            bool userAllowedToCreateReviews = workgroupsAllowedToCreateReviews.Any(wg => wg.ObjectId.Equals(_WorkgroupDTO.ObjectId));
            if (!userAllowedToCreateReviews)
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource5);
            }

            /* ***** Check participants/permissions in SelleTra ***** */
            log.Debug("Checking participants and permissions in SelleTra");
            StringBuilder failedRetrievalUsers = new StringBuilder();
            int failedRetrievalCount = 0;
            StringBuilder failedPermissionUsers = new StringBuilder();
            int failedPermissionCount = 0;
            // Check workgroup counterparts have same role permissions as Vault
            VaultValidReviewRoles validRoles = new VaultValidReviewRoles(_BsMgr, _LoginCtx, _WorkgroupDTO.ObjectId);
            if (_ReviewParticipants != null)
            {
                foreach (VaultReviewParticipant veevaParticipant in _ReviewParticipants)
                {
                    if (veevaParticipant.SubjectId <= 0)              // User(s) could not be retrieved
                    {
                        // The first name goes in bare and later ones follow a comma and a space,
                        // giving a list such as a, b, c.
                        if (failedRetrievalUsers.Length == 0)
                        {
                            failedRetrievalUsers.Append(veevaParticipant.Username);
                        }
                        else
                        {
                            failedRetrievalUsers.Append(", ").Append(veevaParticipant.Username);
                        }
                        failedRetrievalCount++;
                        log.Info("Participant " + veevaParticipant.Username + " (" + veevaParticipant.Id + ") with role " + 
                                 veevaParticipant.Role + " doesn't exist in SelleTra.");
                        // Unmatched users skip the permission test, so a user appears in at most
                        // one of the two lists.
                        continue;
                    }
                    // Validation passes review id 0 here, while ResyncParticipants passes the real
                    // review id.
                    if (!validRoles.HasPermissionOnCurrentWorkgroup(veevaParticipant.SubjectId, veevaParticipant.Role, 0))
                    {
                        if (failedPermissionUsers.Length == 0)
                        {
                            failedPermissionUsers.Append(veevaParticipant.Username);
                        }
                        else
                        {
                            failedPermissionUsers.Append(", ").Append(veevaParticipant.Username);
                        }
                        failedPermissionCount++;
                        log.Info("Participant " + veevaParticipant.Username + " (" + veevaParticipant.Id + ") doesn't have role " +
                                 veevaParticipant.Role + " permissions in SelleTra for the Vault UI workgroup.");
                    }
                }
            }
            if (failedRetrievalUsers.Length != 0)
            {
                // A single name uses TemplateResource6 and several names use TemplateResource9,
                // with the same closing text either way.
                if (failedRetrievalCount == 1)
                {
                    AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource6 +
                                                           failedRetrievalUsers +
                                                           App_GlobalResources.VaultReviewTemplate.TemplateResource7);
                }
                else
                {
                    // For several names, only the last comma is swapped for TemplateResource8 and
                    // the following space stays. So a, b, c becomes a, b, then that text, then a
                    // space and c.
                    int lastCommaPos = failedRetrievalUsers.ToString().LastIndexOf(",");
                    failedRetrievalUsers.Replace(",", App_GlobalResources.VaultReviewTemplate.TemplateResource8, lastCommaPos, 1);
                    AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource9 +
                                                           failedRetrievalUsers +
                                                           App_GlobalResources.VaultReviewTemplate.TemplateResource7);
                }
            }
            // Same wording rules as the list above, with TemplateResource10 as the closing text.
            if (failedPermissionUsers.Length != 0)
            {
                if (failedPermissionCount == 1)
                {
                    AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource6 +
                                                           failedPermissionUsers + App_GlobalResources.VaultReviewTemplate.TemplateResource10);
                }
                else
                {
                    int lastCommaPos = failedPermissionUsers.ToString().LastIndexOf(",");
                    failedPermissionUsers.Replace(",", App_GlobalResources.VaultReviewTemplate.TemplateResource8, lastCommaPos, 1);
                    AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource9 +
                                                           failedPermissionUsers + App_GlobalResources.VaultReviewTemplate.TemplateResource10);
                }
            }
        }

        /// <summary>
        /// Joins the document id, major version, minor version and upper-cased checkout mode with
        /// colons. For example, id 123 at version 1.0 with mode get gives 123:1:0:GET.
        /// </summary>
        public string GetDocumentExtRef()
        {
            string extRef = _ReviewDocument.Id + ":" + _ReviewDocument.MajorVersion + ":" + _ReviewDocument.MinorVersion + ":" + _ReviewDocument.CheckoutMode.ToUpper();
            log.Debug("Retrieved document extRef: " + extRef);
            return extRef;
        }


        /// <summary>
        /// Copies the owner's and every participant's membership from the mapped workgroup into the
        /// all-users workgroup. Returns false only when the all-users workgroup is missing.
        /// </summary>
        private bool ReplicatePR_VaultUIMembersToAll()
        {
            log.Debug("Starting ReplicatePR_VaultUIMembersToAll");
            if (_WorkgroupDTO != null)
            {
                ReplicateWorkgroupMember(_OwnerSubjectId, _MappedWorkgroupDTO.ObjectId, _WorkgroupDTO.ObjectId);
                foreach (VaultReviewParticipant participant in _ReviewParticipants)
                {
                    ReplicateWorkgroupMember(participant.SubjectId, _MappedWorkgroupDTO.ObjectId, _WorkgroupDTO.ObjectId);
                }
				log.Debug("Finishing ReplicatePR_VaultUIMembersToAll successfully");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Makes the target membership for a subject match the source membership. It is created
        /// with the source role when absent and its role is updated when it differs. Nothing
        /// happens when the subject is not in the source workgroup or already has the same role.
        /// </summary>
        private void ReplicateWorkgroupMember(int subjectId, int fromWorkgroupId, int toWorkgroupId)
        {
            log.Debug("Starting ReplicateWorkgroupMember id " + subjectId + " from " + fromWorkgroupId + " to " + toWorkgroupId);
            // First retrieve workgroup member from the source workgroup
            WorkgroupMemberDTO fromMember = _BsMgr.GetWorkgroupMember(_LoginCtx, subjectId, fromWorkgroupId);
           
            if (fromMember != null)
            {
                // Saving members needs the concrete BSManager, so _BsMgr must be that type or the
                // cast throws InvalidCastException.
                BSManager manager = ((BSManager)_BsMgr);
                // The target workgroup is loaded without a transaction and passed to
                // SaveWorkgroupMember for both the create and the update case.
                Workgroup workgroup = manager.WorkgroupManager.GetWorkgroup((RdbTransaction)null, toWorkgroupId);
                WorkgroupMemberDTO toMember = _BsMgr.GetWorkgroupMember(_LoginCtx, subjectId, toWorkgroupId);
                if (toMember == null)
                {
                    toMember = new WorkgroupMemberDTO();
                    // A new DTO starts with ObjectId 0; the real id is known only after the reload
                    // below.
                    toMember.ObjectId = 0;
                    toMember.SubjectId = fromMember.SubjectId;
                    toMember.WorkgroupId = toWorkgroupId;
                    toMember.WorkgroupRole = fromMember.WorkgroupRole;
                    manager.WorkgroupManager.SaveWorkgroupMember(null, workgroup, toMember, _LoginCtx);
                    // Reload to get objectid
                    toMember = _BsMgr.GetWorkgroupMember(_LoginCtx, subjectId, toWorkgroupId);
                    log.Debug("Workgroup member created for workgroup " + toWorkgroupId + " with id " + toMember.ObjectId);
                }
                else if (fromMember.WorkgroupRole != toMember.WorkgroupRole)
                {
                    toMember.WorkgroupRole = fromMember.WorkgroupRole;
                    manager.WorkgroupManager.SaveWorkgroupMember(null, workgroup, toMember, _LoginCtx);
                    log.Debug("Workgroup member " + toMember.ObjectId + " role changed to " + fromMember.WorkgroupRole);
                }
            }
            else
            {
                log.Debug("WorkgroupMember doesn't exist in workgroup " + fromWorkgroupId);
            }
            log.Debug("Finishing ReplicateWorkgroupMember id " + subjectId);
        }

        /// <summary>
        /// Merges one check result into the overall state. A status different from the current one
        /// takes over only if it ranks higher (FAILURE over WARNING over SUCCESS over PENDING) and
        /// sets the singular headline. Example: from PENDING, FAILURE x adds x with the singular
        /// text. A second FAILURE y adds y with the plural text, and a later SUCCESS changes
        /// nothing.
        /// </summary>
        public void AppendValidationStatus(string validationstatus, string validationmessage = "")
        {
            log.Debug("AppendValidationStatus: " + validationstatus + ", " + validationmessage);
            try
            {
                // Equals is called on the incoming value, so a null status throws here and is
                // logged and rethrown.
                if (!validationstatus.Equals(_ValidationStatus))
                {
                    if (validationstatus.Equals(STATUS_FAILURE))
                    {
                        _ValidationStatus = STATUS_FAILURE;
                        _ValidationMessage = MESSAGE_TEXT_FAILURE;
                        _ValidationFailures.Add(validationmessage);
                    }
                    else if (!_ValidationStatus.Equals(STATUS_FAILURE))
                    {
                        if (validationstatus.Equals(STATUS_WARNING))
                        {
                            _ValidationStatus = STATUS_WARNING;
                            _ValidationMessage = MESSAGE_TEXT_WARNING;
                            _ValidationFailures.Add(validationmessage);
                        }
                        else if (!_ValidationStatus.Equals(STATUS_WARNING))
                        {
                            _ValidationStatus = STATUS_SUCCESS;
                            _ValidationMessage = MESSAGE_TEXT_SUCCESS;
                            if (!String.IsNullOrEmpty(validationmessage))
                            {
                                _ValidationFailures.Add(validationmessage);
                            }
                        }
                    }
                }
                else
                {
                    // The same status again: SUCCESS only resets the headline and drops its
                    // message, while a repeated FAILURE or WARNING switches to the plural headline
                    // and keeps the message.
                    if (validationstatus.Equals(STATUS_SUCCESS))
                    {
                        _ValidationMessage = MESSAGE_TEXT_SUCCESS;
                    }
                    else if (validationstatus.Equals(STATUS_FAILURE))
                    {
                        _ValidationMessage = MESSAGE_TEXT_FAILURE_PLURAL;
                        _ValidationFailures.Add(validationmessage);
                    }
                    else if (validationstatus.Equals(STATUS_WARNING))
                    {
                        _ValidationMessage = MESSAGE_TEXT_WARNING_PLURAL;
                        _ValidationFailures.Add(validationmessage);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(e);
                throw;
            }
        }

        // Retrieve the document extRef from Vault
        public VaultReviewDocument RetrieveReviewDocument(String docId)
        {
            // Parses docId as a Vault document id and loads its metadata. Name, format, versions,
            // lock flag and status are wrapped with a checkout mode from the type mapping (GET
            // when none). A non-numeric id, a missing document or any Vault error is logged and
            // rethrown.
            log.Debug("Retrieving document details for review template, doc id: " + docId);
            VaultReviewDocument doc;
            try
            {
                int veevaDocId = int.Parse(docId);
                Context.Document veevaDoc = _VaultCtx.RetrieveDocumentMetaData(veevaDocId);
                if (veevaDoc == null)
                {
                    throw new TaraUserException(TaraUserExceptionCode.GenericUserError,
                        $"Document {veevaDocId} not able to find in Veeva.", docId);
                }
                string checkOutMode = _BsMgr.GetDocTypeMapping(_LoginCtx, _ExtSource, veevaDoc.format, FileUtils.SanitizeFileName(veevaDoc.name)) ?? "GET";
                doc = new VaultReviewDocument(veevaDocId, veevaDoc.name, veevaDoc.format, veevaDoc.majorversion, veevaDoc.minorversion, checkOutMode, veevaDoc.islocked, veevaDoc.status);
                log.Debug("Retrieved document id: " + docId + ", majorversion: " + veevaDoc.majorversion + ", minorversion: " + veevaDoc.minorversion + ", checkoutmode: " + checkOutMode + ", islocked: " + veevaDoc.islocked + ", status: " + veevaDoc.status);
            }
            catch (Exception e)
            {
                log.Error(e);
                throw;
            }
            return doc;
        }
        
        /// <summary>
        /// Brings an existing review's participants in line with the current Vault roles of its
        /// document and returns one result per action taken or refused. Nothing is done unless the
        /// Vault document is in the in-review state with Invite as its next action. Missing users
        /// are added, users whose role changed are updated, and participants with no current Vault
        /// role are deleted. Owners are never changed or removed.
        /// </summary>
        public IEnumerable<ParticipantResyncResult> ResyncParticipants(int reviewId, VeevaVaultServer vault)
        {
            var results = new List<ParticipantResyncResult>();
          
            // The ext ref of the review's document supplies the Vault document id.
            int reviewDocumentId = VeevaVaultUtils.GetReviewDocumentId(_BsMgr, _LoginCtx, reviewId);
            DocumentDTO reviewDocumentDto = _BsMgr.GetDocument(_LoginCtx, reviewDocumentId);
            VeevaExtRef veevaExtRef = new VeevaExtRef(reviewDocumentDto.ExtRef);
            VaultUISettings prUiSettings = VeevaVaultSystemConnector.GetServerInfo(_ExtSource).VaultUISettings;

            DocumentReview veevaDocument = _VaultCtx.RetrieveDocumentReviewMetadata(veevaExtRef.DocId, prUiSettings);

            if (veevaDocument == null)
            {
                throw new TaraUserException(TaraUserExceptionCode.GenericUserError, 
                    $"Document {veevaExtRef.DocId} not able to find in Veeva.",
                    veevaExtRef.DocId.ToString());
            }

            // Both comparisons ignore case. A mismatch on either value returns an empty result
            // list and leaves the review untouched.
            if (!veevaDocument.status.Equals(prUiSettings.StateInSelleTra, StringComparison.InvariantCultureIgnoreCase) ||
                    !veevaDocument.SelleTraNextAction.Equals(NextActionStates.Invite.ToString(),
                        StringComparison.InvariantCultureIgnoreCase))
            {
                return results;
            }
            // simple is mapped to advanced so that RetrieveReviewParticipants collects every role
            // kind, not just reviewers. This overwrites the instance's review type.
            _NewReviewType = veevaDocument.SelleTraType.Equals(NEW_REVIEW_TYPE_SIMPLE)
                ? NEW_REVIEW_TYPE_ADVANCED
                : veevaDocument.SelleTraType;

            // Only participants with a login source for this Vault source take part; others are
            // neither compared nor removed.
            ParticipantDTO[] veeProvisioningParticipants = _BsMgr.ListParticipants(_LoginCtx, reviewId, true, true)
                                .Where(x => x.SubjectDTO.LoginSources.Any(y=>y.ExtSource.Equals(_ExtSource))).ToArray();

            // Object ids of participants kept or updated. Any non-owner missing from this list at
            // the end is deleted.
            List<int> processedParticipants = new List<int>();

            _MappedWorkgroupDTO = VeevaVaultUtils.GetMappedWorkgroup(_BsMgr, _LoginCtx);      
            _WorkgroupDTO = VeevaVaultUtils.GetAllUsersWorkgroup(_BsMgr, _LoginCtx);
            // Check workgroup counterparts have same role permissions as Vault
            VaultValidReviewRoles validRoles = new VaultValidReviewRoles(_BsMgr, _LoginCtx, _WorkgroupDTO.ObjectId);

            // With true, roles for the multiple type are read from the active workflow.
            // allVeevaRoles is reused below to see whether another Vault role still fits a
            // participant's current role.
            VaultReviewParticipant[] veevaParticipants = RetrieveReviewParticipants(veevaExtRef.DocId.ToString(), true, out IDictionary<string, DocumentRole> allVeevaRoles);

            foreach (VaultReviewParticipant veevaParticipant in veevaParticipants)
            {
                // A subject id of 0 marks a Vault user with no matching subject. That user is
                // reported and never added.
                if (veevaParticipant.SubjectId == 0)              // User(s) could not be retrieved
                {
                    results.Add(new ParticipantResyncResult(veevaParticipant.Username,
                        ResyncAction.ParticipantNotFound, veevaParticipant.Role));

                    continue;
                }

                ParticipantDTO participant = veeProvisioningParticipants.FirstOrDefault(x => x.SubjectId == veevaParticipant.SubjectId);
                if (participant == null)
                {
                    ParticipantDTO newParticipant = new ParticipantDTO
                    {
                        SubjectId = veevaParticipant.SubjectId,
                        ReviewId = reviewId,
                        Role = veevaParticipant.Role,
                        Status = "N"
                    };
                    // Membership is copied before the permission test so the test sees the user in
                    // the all-users workgroup. Users lacking the role permission are reported and
                    // not saved.
                    ReplicateWorkgroupMember(veevaParticipant.SubjectId, _MappedWorkgroupDTO.ObjectId, _WorkgroupDTO.ObjectId);
                    var hasPermission = validRoles.HasPermissionOnCurrentWorkgroup(veevaParticipant.SubjectId, veevaParticipant.Role, reviewId);
                    if (!hasPermission)
                    {
                        results.Add(new ParticipantResyncResult(veevaParticipant.FullName,
                                    ResyncAction.InsufficientRolePermission, veevaParticipant.Role));
                        continue;
                    }
                    var id = _BsMgr.SaveParticipant(_LoginCtx, newParticipant);
                    // An id above -1 counts as saved; otherwise no result is recorded for this
                    // user.
                    if (id > -1)
                    {
                        results.Add(new ParticipantResyncResult(veevaParticipant.FullName,
                            ResyncAction.AddedParticipant, veevaParticipant.Role));
                    }
                }
                else
                {
                    if (participant.Role != veevaParticipant.Role)
                    {
                        // Owners keep their role and are not added to processedParticipants. The
                        // removal loop below excludes owner roles on its own.
                        if (participant.Role == "Owner" || participant.Role == "Owner-Contributor")
                        {
                            continue;
                        }
                        // The role is left as it is when some configured Vault role that lists
                        // this user maps to the participant's current role. For example, a user
                        // who is both reviewer and viewer in Vault and is Viewer in the review
                        // keeps Viewer.
                        if (!allVeevaRoles.Any(x => VeevaVaultUtils.GetVeevaRoles(vault).Contains(x.Key)
                                && x.Value.assignedusers.Contains(veevaParticipant.Id)
                                && IsRoleVeeva(vault, x.Key, participant.Role)))
                        {
                            ReplicateWorkgroupMember(veevaParticipant.SubjectId, _MappedWorkgroupDTO.ObjectId, _WorkgroupDTO.ObjectId);
                            var hasPermission = validRoles.HasPermissionOnCurrentWorkgroup(veevaParticipant.SubjectId, veevaParticipant.Role, reviewId);
                            if (!hasPermission)
                            {
                                // The participant keeps the current role and is not removed below.
                                results.Add(new ParticipantResyncResult(veevaParticipant.FullName,
                                    ResyncAction.InsufficientRolePermission, veevaParticipant.Role));
                                processedParticipants.Add(participant.ObjectId);
                                continue;
                            }
                            // The result records both the new and the old role before the
                            // participant is saved with the new one.
                            results.Add(new ParticipantResyncResult(veevaParticipant.FullName, ResyncAction.ChangedParticipant, veevaParticipant.Role, participant.Role));
                            participant.Role = veevaParticipant.Role;
                            _BsMgr.SaveParticipant(_LoginCtx, participant);
                        }
                    }
                    processedParticipants.Add(participant.ObjectId);
                }
            }

            // Remaining non-owner participants from this source had no matching Vault user in this
            // pass. They are deleted, and each is reported with its old role.
            foreach (ParticipantDTO participant in veeProvisioningParticipants.Where(x => x.Role != "Owner" && x.Role != "Owner-Contributor" 
                                                            && !processedParticipants.Contains(x.ObjectId)))
            {
                SubjectDTO subjectDto = _BsMgr.GetSubject(_LoginCtx, participant.SubjectId);
                results.Add(new ParticipantResyncResult(subjectDto.FullName, ResyncAction.RemovedParticipant, string.Empty, participant.Role));
                _BsMgr.DeleteParticipant(_LoginCtx, participant.ObjectId);
            }
            

            return results;
        }

        /// <summary>
        /// Reports whether the review's participants differ from the configured Vault document
        /// roles, without changing anything. usersNeedSync is set when an assigned Vault user has
        /// no subject. participantsNeedSync is set when a user is missing, holds a role no Vault
        /// role supports, or is a leftover non-owner. veevaDocumentNotFound is set when no roles
        /// come back.
        /// </summary>
        public void CheckParticipantsMatchSharingSetting(int reviewId, VeevaVaultServer vault, out bool participantsNeedSync, out bool usersNeedSync, out bool veevaDocumentNotFound)
        {
            usersNeedSync = participantsNeedSync = veevaDocumentNotFound = false;
            int reviewDocumentId = VeevaVaultUtils.GetReviewDocumentId(_BsMgr, _LoginCtx, reviewId);
            DocumentDTO reviewDocumentDto = _BsMgr.GetDocument(_LoginCtx, reviewDocumentId);
            VeevaExtRef veevaExtRef = new VeevaExtRef(reviewDocumentDto.ExtRef);
            // Only participants that IsVaultUser accepts are compared, with one lookup per
            // participant.
            ParticipantDTO[] participants = _BsMgr.ListParticipants(_LoginCtx, reviewId, false)
                                            .Where(x => VeevaVaultUtils.IsVaultUser(_BsMgr, _LoginCtx, x.SubjectId)).ToArray();
            List<int> processedParticipants = new List<int>();
            var configuredVeevaRoles = VeevaVaultUtils.GetVeevaRoles(vault).ToArray();
            // Through the null-conditional, a null role map means the document was not found. An
            // empty map instead leaves only the leftover-participant check.
            var veevaPrRoles = _VaultCtx.RetrieveDocumentRoles(veevaExtRef.DocId.ToString())?.Where(x=>configuredVeevaRoles.Contains(x.Key)).ToList();
            if (veevaPrRoles == null)
            {
                log.Debug($"Veeva doc id: {veevaExtRef.DocId} > Veeva Document not found");
                veevaDocumentNotFound = true;
                return;
            }

            foreach (var veevaPrRole in veevaPrRoles)
            {
                foreach (long assignedUser in veevaPrRole.Value.assignedusers)
                {
                    // One subject lookup is made per assigned user and role, so a user in two
                    // roles is looked up twice.
                    SubjectDTO subject = _BsMgr.GetSubjectExtSourceByExtRef(_LoginCtx, assignedUser.ToString(), _ExtSource);

                    if (subject == null)
                    {
                        usersNeedSync = true;
                        continue;
                    }

                    ParticipantDTO participant = participants.FirstOrDefault(o => o.SubjectId == subject.ObjectId);

                    if (participant == null)
                    {
                        participantsNeedSync = true;
                        continue;
                    }

                    var sameRole = IsRoleVeeva(vault, veevaPrRole.Key, participant.Role);
                    if (!sameRole)
                    {
                        if (participant.Role == "Owner" || participant.Role == "Owner-Contributor")
                            continue;

                        // A mismatch is accepted when another Vault role lists the same user and
                        // maps to the participant's role, as in ResyncParticipants. That
                        // participant is added to processedParticipants when the other role is
                        // visited.
                        var anotherVeevaRole = veevaPrRoles.Any(x => x.Key != veevaPrRole.Key
                          && x.Value.assignedusers.Contains(assignedUser)
                          && IsRoleVeeva(vault, x.Key, participant.Role));
                        if (anotherVeevaRole)
                            continue;

                        participantsNeedSync = true;
                        continue;
                    }

                    processedParticipants.Add(participant.ObjectId);
                }
            }

            // Any non-owner participant never matched to a Vault role would be deleted by a
            // resync, so a sync is needed.
            if (participants.Any(x => x.Role != "Owner" && x.Role != "Owner-Contributor" && !processedParticipants.Contains(x.ObjectId)))
            {
                participantsNeedSync = true;
            }
        }

        /// <summary>
        /// Same comparison as CheckParticipantsMatchSharingSetting, but against workflow task
        /// roles, whose names are first mapped to configured Vault roles. A null list is treated as
        /// empty, which flags any non-owner participant from this source.
        /// </summary>
        public void CheckParticipantsMatchWorkflowTask(int reviewId, VeevaVaultServer vault, List<DocumentRole> participantInWorkflow, out bool participantsNeedSync, out bool usersNeedSync)
        {
            participantsNeedSync = usersNeedSync = false;
            participantInWorkflow = participantInWorkflow ?? new List<DocumentRole>();

            ParticipantDTO[] participants = _BsMgr.ListParticipants(_LoginCtx, reviewId, true, true)
                .Where(x => x.SubjectDTO.LoginSources.Any(y => y.ExtSource.Equals(_ExtSource)))
                .ToArray();

            // Subjects for all assigned users are fetched in one call with duplicates removed,
            // then matched below by ext source and ext ref.
            SubjectDTO[] allSubjects = _BsMgr.ListSubjectExtSourceByExtRef(_LoginCtx,
                participantInWorkflow.SelectMany(x => x.assignedusers)
                    .Select(y => y.ToString())
                    .Distinct()
                    .ToArray(), _ExtSource);

            List<int> processedParticipants = new List<int>();

            foreach (var veevaPrRole in participantInWorkflow)
            {
                foreach (long assignedUser in veevaPrRole.assignedusers)
                {
                    SubjectDTO subject = allSubjects.FirstOrDefault(x =>
                        x.LoginSources.Any(y => y.ExtSource.Equals(_ExtSource)
                        && y.ExtRef.Equals(assignedUser.ToString())));

                    if (subject == null)
                    {
                        usersNeedSync = true;
                        // Once both flags are true nothing later can change the outcome, so the
                        // method returns early and also skips the leftover-participant check.
                        if (participantsNeedSync)
                        {

                            return;
                        }
                        continue;
                    }

                    ParticipantDTO participant =
                        participants.FirstOrDefault(o => o.SubjectId == subject.ObjectId);

                    if (participant == null)
                    {
                        participantsNeedSync = true;
                        if (usersNeedSync)
                        {
                            return;
                        }
                        continue;
                    }

                    // Task names are mapped to configured Vault roles through
                    // FindParticipantRoleByDocumentTaskRole before the role comparison.
                    var sameRole = IsRoleVeeva(vault, FindParticipantRoleByDocumentTaskRole(vault, veevaPrRole.name), participant.Role);
                    if (!sameRole)
                    {
                        if (participant.Role == "Owner" || participant.Role == "Owner-Contributor")
                            continue;

                        var anotherVeevaRole = participantInWorkflow.Any(x => x.name != veevaPrRole.name
                            && x.assignedusers.Contains(assignedUser)
                            && IsRoleVeeva(vault, FindParticipantRoleByDocumentTaskRole(vault, x.name), participant.Role));
                        if (anotherVeevaRole)
                            continue;

                        participantsNeedSync = true;
                        if (usersNeedSync)
                        {
                            return;
                        }
                        continue;
                    }

                    processedParticipants.Add(participant.ObjectId);
                }
            }

            if (participants.Any(x => x.Role != "Owner" && x.Role != "Owner-Contributor" && !processedParticipants.Contains(x.ObjectId)))
            {
                participantsNeedSync = true;
            }
        }

        /// <summary>
        /// Returns false only when veevaRole equals one of the six configured role settings and
        /// prRole is not that setting's review role name. A veevaRole equal to none of them returns
        /// true. For example, the configured reviewer role with Viewer gives false, and with
        /// Reviewer gives true.
        /// </summary>
        private static bool IsRoleVeeva(VeevaVaultServer server, string veevaRole, string prRole)
        {
            return !(veevaRole == server.VaultUISettings.RoleSuperContributor && prRole != "Super-Contributor"
                    || veevaRole == server.VaultUISettings.RoleAuthorContributor && prRole != "Author-Contributor"
                    || veevaRole == server.VaultUISettings.RoleContributor && prRole != "Contributor"
                    || veevaRole == server.VaultUISettings.RoleAuthor && prRole != "Author"
                    || veevaRole == server.VaultUISettings.RoleReviewer && prRole != "Reviewer"
                    || veevaRole == server.VaultUISettings.RoleViewer && prRole != "Viewer");
        }

        /// <summary>
        /// Maps a workflow task name to a configured Vault role setting, ignoring case. The names
        /// are checked in the order super contributor, author, author contributor, contributor,
        /// reviewer, viewer; the first match wins and an unknown name gives null.
        /// </summary>
        private static string FindParticipantRoleByDocumentTaskRole(
            VeevaVaultServer server,
            string documentTaskRole)
        {
            return documentTaskRole.Equals(server.VaultUISettings.DocumentTaskSuperContributor, StringComparison.InvariantCultureIgnoreCase) ?
                server.VaultUISettings.RoleSuperContributor
                :

                documentTaskRole.Equals(server.VaultUISettings.DocumentTaskAuthor, StringComparison.InvariantCultureIgnoreCase) ?
                    server.VaultUISettings.RoleAuthor
                    :

                documentTaskRole.Equals(server.VaultUISettings.DocumentTaskAuthorContributor, StringComparison.InvariantCultureIgnoreCase) ?
                    server.VaultUISettings.RoleAuthorContributor
                    :

                documentTaskRole.Equals(server.VaultUISettings.DocumentTaskContributor, StringComparison.InvariantCultureIgnoreCase) ?
                    server.VaultUISettings.RoleContributor
                    :

                documentTaskRole.Equals(server.VaultUISettings.DocumentTaskReviewer, StringComparison.InvariantCultureIgnoreCase) ?
                    server.VaultUISettings.RoleReviewer
                    :

                documentTaskRole.Equals(server.VaultUISettings.DocumentTaskViewer, StringComparison.InvariantCultureIgnoreCase) ?
                    server.VaultUISettings.RoleViewer
                    : null;
        }

        // Retrieve participant extRef/roles from Vault
        public VaultReviewParticipant[] RetrieveReviewParticipants(String docId, bool isReSyncRole, out IDictionary<string, DocumentRole> allVeevaRoles)
        {
            // Builds participants from Vault role assignments in a fixed precedence:
            // Super-Contributor, Author-Contributor, Author, Contributor, Reviewer, Viewer. A user
            // already listed keeps the earlier role, except that an Author who is also a
            // Contributor becomes Author-Contributor. Simple reviews read only the reviewer role.
            // allVeevaRoles returns the role map used.
            log.Debug("Retrieving participant details for review template, doc id: " + docId);

            VeevaVaultServer vault = VeevaVaultSystemConnector.GetServerInfo(_ExtSource);
            // A configured maximum below 1 is replaced by 100000. A non-numeric setting throws
            // FormatException.
            int maxParticipants = int.Parse(vault.VaultUISettings.MaxParticipantsPerReview) < 1 ? 100000 : int.Parse(vault.VaultUISettings.MaxParticipantsPerReview);
            List<VaultReviewParticipant> participants = new List<VaultReviewParticipant>();

            try
            {
                // During a resync of a multiple review, roles come from the document's active
                // workflow tasks instead of its sharing settings.
                if (isReSyncRole && _NewReviewType.Equals(NEW_REVIEW_TYPE_MULTIPLE))
                {
                    // Only the first entry's roles are used. When nothing comes back,
                    // FirstOrDefault gives a null value, the ForEach is skipped and the map stays
                    // empty.
                    var sourceDocWithWfInstances = _VaultCtx.GetPrRolesFromActiveWorkflow(new[] { int.Parse(docId) });
                    var documentRoles = sourceDocWithWfInstances.FirstOrDefault().Value;
                    var veevaRolesInActiveWorkflow = new Dictionary<string, DocumentRole>();

                    documentRoles?.ForEach(x =>
                    {
                        var participantRole = FindParticipantRoleByDocumentTaskRole(vault, x.name);
                        // Task names with no configured mapping are skipped.
                        if (!String.IsNullOrEmpty(participantRole))
                        {
                            // Only assigned users are carried over; the label is empty and the
                            // other lists are null.
                            veevaRolesInActiveWorkflow.Add(participantRole, new DocumentRole(participantRole, String.Empty, x.assignedusers, null, null, null));
                        }
                    });

                    allVeevaRoles = veevaRolesInActiveWorkflow;
                }
                else
                {
                    allVeevaRoles = _VaultCtx.RetrieveDocumentRoles(docId);
                    var allPrRoles = VeevaVaultUtils.GetVeevaRoles(vault);
                    // For multiple reviews, group assignments on configured roles are expanded
                    // into their members. The == true comparison treats a null role map as having
                    // no groups.
                    if (_NewReviewType.Equals(NEW_REVIEW_TYPE_MULTIPLE) && allVeevaRoles?.Any(x => allPrRoles.Contains(x.Key) && x.Value.assignedgroups.Any()) == true)
                    {
                        var allVeevaseGroups = _VaultCtx.RetrieveAllGroups();
                        if (allVeevaseGroups != null)
                        {
                            var tempAllVeevaRoles = new Dictionary<string, DocumentRole>();
                            var currentVeevaRoles = allVeevaRoles;
                            // The rebuilt map holds only configured roles present on the document,
                            // each with its direct users followed by its group members. A user who
                            // is both direct and in a group appears twice, and the duplicate
                            // checks below skip the second entry.
                            foreach (var role in allPrRoles)
                            {
                                if (!currentVeevaRoles.ContainsKey(role))
                                    continue;
                                var tempUsers = allVeevaRoles[role].assignedusers.ToList();
                                tempUsers.AddRange(allVeevaseGroups
                                    .Where(x => currentVeevaRoles[role].assignedgroups.Contains(long.Parse(x.id)))
                                    .SelectMany(y => y.members));

                                tempAllVeevaRoles.Add(role, new DocumentRole(allVeevaRoles[role].name,
                                    allVeevaRoles[role].label,
                                    tempUsers.ToArray(),
                                    allVeevaRoles[role].availableusers,
                                    allVeevaRoles[role].assignedgroups,
                                    allVeevaRoles[role].availablegroups));
                            }
                            allVeevaRoles = tempAllVeevaRoles;
                        }
                    }
                }

                bool isSelleTraMultipleOrAdvanced = _NewReviewType.Equals(NEW_REVIEW_TYPE_ADVANCED) 
                    || _NewReviewType.Equals(NEW_REVIEW_TYPE_MULTIPLE);

                if (isSelleTraMultipleOrAdvanced)
                {
                    if (allVeevaRoles.ContainsKey(vault.VaultUISettings.RoleSuperContributor) && allVeevaRoles[vault.VaultUISettings.RoleSuperContributor] != null)
                    {
                        DocumentRole superContributorRole = allVeevaRoles[vault.VaultUISettings.RoleSuperContributor];
                        foreach (long assignedSuperContributor in superContributorRole.assignedusers)
                        {
                            // Users already in the list are skipped. After each add the count is
                            // compared with the maximum; reaching it sets _MaxParticipantsReached
                            // and stops this role. Example with a maximum of 3: super contributors
                            // 1 and 2 and authors 2, 3 and 4 add 1 and 2, skip author 2, add 3 and
                            // stop, so 4 is dropped.
                            if (participants.Count(p => p.Id == assignedSuperContributor) == 0)
                            {
                                // Each new participant costs one Vault user lookup. The
                                // participant receives the Vault user id, the role name and the
                                // username.
                                User superContributor = _VaultCtx.RetrieveUser(assignedSuperContributor.ToString());
                                participants.Add(new VaultReviewParticipant(_LoginCtx, this, assignedSuperContributor, "Super-Contributor", superContributor.username));
                                if (participants.Count < maxParticipants)
                                    continue;
                                _MaxParticipantsReached = true;
                                break;
                            }
                        }
                    }
                    if (allVeevaRoles.ContainsKey(vault.VaultUISettings.RoleAuthorContributor) && allVeevaRoles[vault.VaultUISettings.RoleAuthorContributor] != null)
                    {
                        DocumentRole authorContributorRole = allVeevaRoles[vault.VaultUISettings.RoleAuthorContributor];
                        foreach (long assignedAuthorContributor in authorContributorRole.assignedusers)
                        {
                            if (participants.Count(p => p.Id == assignedAuthorContributor) == 0)
                            {
                                User authorContributor = _VaultCtx.RetrieveUser(assignedAuthorContributor.ToString());
                                participants.Add(new VaultReviewParticipant(_LoginCtx, this, assignedAuthorContributor, "Author-Contributor", authorContributor.username));
                                if (participants.Count >= maxParticipants)
                                {
                                    _MaxParticipantsReached = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (allVeevaRoles.ContainsKey(vault.VaultUISettings.RoleAuthor) && allVeevaRoles[vault.VaultUISettings.RoleAuthor] != null)
                    {
                        DocumentRole authorRole = allVeevaRoles[vault.VaultUISettings.RoleAuthor];
                        foreach (long assignedAuthor in authorRole.assignedusers)
                        {
                            if (participants.Count(p => p.Id == assignedAuthor) == 0)
                            {
                                User author = _VaultCtx.RetrieveUser(assignedAuthor.ToString());
                                participants.Add(new VaultReviewParticipant(_LoginCtx, this, assignedAuthor, "Author", author.username));
                                if (participants.Count >= maxParticipants)
                                {
                                    _MaxParticipantsReached = true;
                                    break;
                                }
                            }
                        }
                    }
                    // This section and the reviewer and viewer sections are skipped once the
                    // maximum has been reached.
                    if (allVeevaRoles.ContainsKey(vault.VaultUISettings.RoleContributor) && allVeevaRoles[vault.VaultUISettings.RoleContributor] != null && !_MaxParticipantsReached)
                    {
                        DocumentRole contributorRole = allVeevaRoles[vault.VaultUISettings.RoleContributor];
                        foreach (long assignedContributor in contributorRole.assignedusers)
                        {
                            // IndexOf on a null FirstOrDefault result gives -1 when this user has
                            // no Author entry.
                            int index = participants.IndexOf(participants.Where(p => (p.Id == assignedContributor) && (p.Role == "Author")).FirstOrDefault());
                            if (index != -1)
                            {
                                // Upgrade participant to Author-Contributor - participant may have been added earlier as just Author
                                User contributor = _VaultCtx.RetrieveUser(assignedContributor.ToString());
                                // The upgraded entry moves to the end of the list. The count does
                                // not change, so no maximum check is needed.
                                participants.RemoveAt(index);
                                participants.Add(new VaultReviewParticipant(_LoginCtx, this, assignedContributor, "Author-Contributor", contributor.username));
                                log.Debug("Role upgraded to Author-Contributor for user: " + assignedContributor);
                            }
                            else if (participants.Count(p => p.Id == assignedContributor) == 0)
                            {
                                User contributor = _VaultCtx.RetrieveUser(assignedContributor.ToString());
                                participants.Add(new VaultReviewParticipant(_LoginCtx, this, assignedContributor, "Contributor", contributor.username));
                                if (participants.Count >= maxParticipants)
                                {
                                    _MaxParticipantsReached = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Reviewers are read for every review type, including simple.
                if (allVeevaRoles.ContainsKey(vault.VaultUISettings.RoleReviewer) && allVeevaRoles[vault.VaultUISettings.RoleReviewer] != null && !_MaxParticipantsReached)
                {
                    DocumentRole reviewerRole = allVeevaRoles[vault.VaultUISettings.RoleReviewer];
                    foreach (long assignedReviewer in reviewerRole.assignedusers)
                    {
                        if (participants.Count(p => p.Id == assignedReviewer) != 0)
                            continue;
                        User reviewer = _VaultCtx.RetrieveUser(assignedReviewer.ToString());
                        participants.Add(new VaultReviewParticipant(_LoginCtx, this, assignedReviewer, "Reviewer", reviewer.username));
                        if (participants.Count < maxParticipants)
                            continue;
                        _MaxParticipantsReached = true;
                        break;
                    }
                }

                if (isSelleTraMultipleOrAdvanced)
                {
                    if (allVeevaRoles.ContainsKey(vault.VaultUISettings.RoleViewer) && allVeevaRoles[vault.VaultUISettings.RoleViewer] != null && !_MaxParticipantsReached)
                    {
                        DocumentRole viewerRole = allVeevaRoles[vault.VaultUISettings.RoleViewer];
                        foreach (long assignedViewer in viewerRole.assignedusers)
                        {
                            if (participants.Count(p => p.Id == assignedViewer) != 0)
                                continue;
                            User viewer = _VaultCtx.RetrieveUser(assignedViewer.ToString());
                            participants.Add(new VaultReviewParticipant(_LoginCtx, this, assignedViewer, "Viewer", viewer.username));
                            if (participants.Count < maxParticipants)
                                continue;
                            _MaxParticipantsReached = true;
                            break;
                        }
                    }
                }
                log.Debug("Retrieved " + participants.Count + " participants details for review template, doc id: " + docId);
            }
            catch (Exception e)
            {
                log.Error(e);
                throw;
            }
            return participants.ToArray();
        }

        /// <summary>
        /// Moves a prepared review from a Vault binder onto its main document. It copies the due
        /// date and review type fields, collects the binder's members for the six roles, and runs
        /// each lifecycle action whose label contains the prepare-advanced label, with parameters
        /// filled from those members. On success the document and participants are reloaded;
        /// otherwise one failure is appended and false is returned.
        /// </summary>
        public bool CopyBinderDataToDocument(BSInterface.BSInterface bsMgr, LoginContext loginContext, string extSource, int veevaBinderId, 
            int veevaMainDocId, int majorVersion, int minorVersion)
        {
            VeevaVaultServer server = VeevaVaultSystemConnector.GetServerInfo(extSource);
            bool success = false;

            VaultContext vaultContext = (VaultContext)loginContext.ExternalSession;
            // The binder metadata is read once and used for the two field copies and again for the
            // due date parameter.
            var json = vaultContext.RetrieveBinderMetaData(veevaBinderId);

            vaultContext.UpdateDocumentField(veevaMainDocId, server.VaultUISettings.FieldDueDate, 
                json["document"][server.VaultUISettings.FieldDueDate].ToString());

            // The type field is read as an array, and its first element is copied.
            vaultContext.UpdateDocumentField(veevaMainDocId, server.VaultUISettings.FieldType, 
                json["document"][server.VaultUISettings.FieldType][0].ToString());

            List<string> superContributors = vaultContext.GetBinderRoleMembers(loginContext, veevaBinderId, 
                server.VaultUISettings.RoleSuperContributor);
            List<string> authorContributors = vaultContext.GetBinderRoleMembers(loginContext, veevaBinderId,
                server.VaultUISettings.RoleAuthorContributor);
            List<string> authors = vaultContext.GetBinderRoleMembers(loginContext, veevaBinderId, 
                server.VaultUISettings.RoleAuthor);
            List<string> contributors = vaultContext.GetBinderRoleMembers(loginContext, veevaBinderId, 
                server.VaultUISettings.RoleContributor);
            List<string> reviewers = vaultContext.GetBinderRoleMembers(loginContext, veevaBinderId, 
                server.VaultUISettings.RoleReviewer);
            List<string> viewers = vaultContext.GetBinderRoleMembers(loginContext, veevaBinderId, 
                server.VaultUISettings.RoleViewer);

            // Actions are read for the given version of the main document, the same version the
            // workflow action runs on.
            IEnumerable<LifeCycleAction> actions = vaultContext.RetrieveDocumentLifeCycleActions(veevaMainDocId, 
                majorVersion, minorVersion);

            foreach (LifeCycleAction action in actions)
            {
                log.Debug("Trying to find lifecycle action " + server.VaultUISettings.ActionPrepareAdvancedReviewLabel + " - have " + action.Label);
                if (action.Label.IndexOf(server.VaultUISettings.ActionPrepareAdvancedReviewLabel, 
                    StringComparison.InvariantCultureIgnoreCase) < 0)
                    continue; // Only process Prepare Advanced Review lifecycle

                List<LifeCycleActionParameter> parameters = new List<LifeCycleActionParameter>();

                Newtonsoft.Json.Linq.JObject entryReqJson = vaultContext.RetrieveLifeCycleEntryReqs(veevaMainDocId, 
                    majorVersion, minorVersion, action.EntryRequirements);

                // Set the parameters
                foreach (Newtonsoft.Json.Linq.JToken param in entryReqJson["properties"])
                {
                    // Descriptions are matched with the configured parameter names, both
                    // lower-cased, so case does not matter. Roles with no members add no
                    // parameter, while the due date parameter is always filled.
                    string description = param["description"].ToString().ToLowerInvariant();
                    if (description.Equals(server.VaultUISettings.ParamSuperContributors.ToLowerInvariant(), StringComparison.InvariantCulture) 
                        && superContributors.Count > 0)
                    {
                        // Members are passed as one string joined by commas without spaces; for
                        // example, three users give a,b,c.
                        parameters.Add(new LifeCycleActionParameter(param["name"].ToString(), String.Join(",", superContributors), true));
                    }
                    else if (description.Equals(server.VaultUISettings.ParamAuthorContributors.ToLowerInvariant(), StringComparison.InvariantCulture) 
                        && authorContributors.Count > 0)
                    {
                        parameters.Add(new LifeCycleActionParameter(param["name"].ToString(), String.Join(",", authorContributors), true));
                    }
                    else if (description.Equals(server.VaultUISettings.ParamAuthors.ToLowerInvariant(), StringComparison.InvariantCulture) 
                        && authors.Count > 0)
                    {
                        parameters.Add(new LifeCycleActionParameter(param["name"].ToString(), String.Join(",", authors), true));
                    }
                    else if (description.Equals(server.VaultUISettings.ParamContributors.ToLowerInvariant(), StringComparison.InvariantCulture) 
                        && contributors.Count > 0)
                    {
                        parameters.Add(new LifeCycleActionParameter(param["name"].ToString(), String.Join(",", contributors), true));
                    }
                    else if (description.Equals(server.VaultUISettings.ParamReviewers.ToLowerInvariant(), StringComparison.InvariantCulture) 
                        && reviewers.Count > 0)
                    {
                        parameters.Add(new LifeCycleActionParameter(param["name"].ToString(), String.Join(",", reviewers), true));
                    }
                    else if (description.Equals(server.VaultUISettings.ParamViewers.ToLowerInvariant(), StringComparison.InvariantCulture) 
                        && viewers.Count > 0)
                    {
                        parameters.Add(new LifeCycleActionParameter(param["name"].ToString(), String.Join(",", viewers), true));
                    }
                    else if (description.Equals(server.VaultUISettings.ParamDueDateAdvanced.ToLowerInvariant(), StringComparison.InvariantCulture))
                    {
                        parameters.Add(new LifeCycleActionParameter(param["name"].ToString(), 
                            json["document"][server.VaultUISettings.FieldDueDate].ToString(), true));
                    }
                }

                // Call the Life Cycle action
                ExecuteWorkflowActionReturnStatus result = vaultContext.ExecuteDocumentWorkflowAction(veevaMainDocId, 
                    majorVersion, minorVersion, action.Name, parameters.ToArray());

                // success holds the result of the last matching action. With no matching action it
                // stays false.
                success = (result == ExecuteWorkflowActionReturnStatus.Success);
            }

            if (!success)
            {
                AppendValidationStatus(STATUS_FAILURE, App_GlobalResources.VaultReviewTemplate.TemplateResource21);
                return false;
            }
            // Retrieve review document details
            _ReviewDocument = RetrieveReviewDocument(veevaMainDocId.ToString());    // new Advanced review
            // The review type becomes the binder's type value, the one copied to the document
            // above, so the next call reads the roles that type allows.
            _NewReviewType = json["document"][server.VaultUISettings.FieldType][0].ToString();

            // Retrieve review participant details
            _ReviewParticipants = RetrieveReviewParticipants(veevaMainDocId.ToString(), false, out IDictionary<string, DocumentRole> roles);
            
            return true;
        }

        /// <summary>
        /// Runs every binder lifecycle action whose label contains the configured cancel label,
        /// with no parameters, on the binder version read from its metadata. Returns the last such
        /// action's result, or false when no action matches.
        /// </summary>
        public bool CancelBinderReview(BSInterface.BSInterface bsMgr, LoginContext loginContext, int veevaBinderId)
        {
            VeevaVaultServer server = VeevaVaultSystemConnector.GetServerInfo(_ExtSource);
            bool success = false;

            VaultContext vaultContext = (VaultContext)loginContext.ExternalSession;
            var json = vaultContext.RetrieveBinderMetaData(veevaBinderId);

            // Both version numbers come from binder metadata fields and must parse as integers, or
            // int.Parse throws FormatException.
            int majorVersion = int.Parse(json["document"]["major_version_number__v"].ToString());
            int minorVersion = int.Parse(json["document"]["minor_version_number__v"].ToString());

            IEnumerable<LifeCycleAction> actions = vaultContext.RetrieveBinderLifeCycleActions(veevaBinderId, 
                majorVersion, minorVersion);

            foreach (LifeCycleAction action in actions)
            {
                if (action.Label.IndexOf(server.VaultUISettings.ActionCancelPRLabel, StringComparison.InvariantCultureIgnoreCase) < 0)
                    continue; // Only process Cancel SelleTra lifecycle

                // Call the Life Cycle action
                ExecuteWorkflowActionReturnStatus result = vaultContext.ExecuteBinderWorkflowAction(veevaBinderId, majorVersion, minorVersion, action.Name, null);

                success = (result == ExecuteWorkflowActionReturnStatus.Success);
            }

            return success;
        }
    }
}
