/*
 * Holds one user's state inside one review. Init builds a ReviewController and stores it in
 * session state under "ReviewController" plus a view id; Get fetches it again until Clear disposes
 * it and removes it. The constructor checks role permissions and gives the callback handler and
 * event subscribers a chance to redirect. It then loads the document list, picks the current
 * document, works out the user's comment, change and reply rights, and reads the user's
 * preferences. Comment, bookmark, edit, review-zone and feedback lists come from the BSInterface
 * services and are cached in fields. The Refresh methods null a cache, and the Get methods reload
 * it lazily under a lock on the controller. Setting DocumentId, SectionId or ViewModeName cascades
 * into map rebuilding and cache invalidation, and the Allow and Is properties combine review
 * status, configuration, participant rights and review-zone roles.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Xml;

using System.Net.Http;

using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.Comments;
using static Selnomex.Tara.BSInterface.Bookmarks;
using static Selnomex.Tara.BSInterface.Configs;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Participants;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Feedback;
using static Selnomex.Tara.BSInterface.Edits;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.ServerInfo;

using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Shared.FileFormats;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using Selnomex.Tara.TaraWeb.Code.Events;
using Selnomex.Tara.TaraWeb.Code.FileFormats;
using Selnomex.Tara.TaraWeb.CommonControls;
using static Selnomex.Tara.BSInterface.ReviewFlows;


namespace Selnomex.Tara.TaraWeb.Code {
    /// <summary>
    /// Besides IDisposable it implements ISessionDisposable. Dispose, which Clear calls, also
    /// disposes every ISessionDisposable stored in Items, so objects kept there share the
    /// controller's lifetime.
    /// </summary>
    public class ReviewController : IReviewController, ISessionDisposable, IDisposable {

        /// <summary>
        /// These two names are compared against FileFormatViewModeDTO.Name. They are the only view
        /// modes the setters below treat specially: layout is tied to a non-null SectionId, and
        /// normal clears it.
        /// </summary>
        public const string VIEW_MODE_NAME_NORMAL = "normal";
        public const string VIEW_MODE_NAME_LAYOUT = "layout";
        private readonly HttpSessionState _session;
        private readonly string _vid;
        private readonly ReviewDTO _reviewDto;
        private readonly ParticipantDTO _participantDto;
        private string _sectionId;
        private string _viewModeName;
        /// <summary>
        /// Set at the end of each RefreshDocumentMap when the document just shown offered only the
        /// layout view mode. The next document switch reads it to restore the user's default view
        /// instead of keeping a layout view that was forced.
        /// </summary>
        private bool _previousFormatSupportLayoutOnly;
        private string _disallowCommentsReason;

        private DocumentMap _documentMap;
        private WordDocumentMap _wordDocumentMap;
        private DocumentDTO[] _documents;
        private ReviewDocumentDTO[] _reviewDocuments;
        private DocumentDTO _documentDto;
        private ReviewDocumentDTO _reviewDocumentDto;
        private List<ParticipantDTO> _participants;
        private List<ParticipantDTO> _contributors;
        private string _exitStatus;

        /// <summary>
        /// Maps each document id in the review to the comparison document id returned by the
        /// Reviews service. It is filled once in the constructor, and LinkedDocumentId reads it
        /// with a fallback of 0.
        /// </summary>
        private Dictionary<int, int> _comparisonDocuments;

        private string _initialParagraphId;
        private string _initialDocumentPart;
        private bool _isEditInProgress = false;
        private FileFormatDTO _fileFormat;
        private WebFileFormatAdapter _fileFormatAdapter;

        /// <summary>
        /// Paragraph id to the first word-editable edit covering it, built by LoadEditList. When
        /// edits overlap, the earliest listed edit keeps the paragraph.
        /// </summary>
        private Dictionary<string, EditDTO> _editzoneParaIds;
        /// <summary>
        /// Paragraph id to the review-zone role entry of the current subject only. LoadCommentList,
        /// AllowComments, AllowReplies and AllowProposedChange use it to apply the role of the zone
        /// the paragraph sits in.
        /// </summary>
        private Dictionary<string, ExtendedEditRoleDTO> _currentSubjectReviewzoneParaIds;
        /// <summary>
        /// Paragraph id to the review-zone role entry of any subject, built by LoadReviewZoneList.
        /// A later entry for the same paragraph overwrites an earlier one.
        /// </summary>
        private Dictionary<string, ExtendedEditRoleDTO> _reviewzoneParaIds;

        /// <summary>
        /// Lower-cased default review-zone role of the current subject. GetSubjectReviewZoneRole
        /// falls back to it for paragraphs outside the subject's zones.
        /// </summary>
        private string _defaultReviewZoneRole = null;
        private bool _reviewZoneEnabled = false;
        private bool _hasCommentRight;
        private bool _hasProposeChangeRight;
        private bool _hasReplyRight;

        private bool _hasShownEvalMessage = false;
        private int _previousEvalReviewIdShown = 0;

        private int _referenceDocumentId;
        private int _documentId;
        private int _modificationCount; // document modification count
        /// <summary>
        /// LoadDocumentDto clears this flag on each document switch, so a pending prompt never
        /// carries over to another document.
        /// </summary>
        private bool _needHardRefreshPrompt;

        private string _currentNBSPReplacementEntity;

        /// <summary>
        /// Display caches. A null value means the list has to be rebuilt; the Refresh methods set
        /// it to null, and the matching Get method reloads it on the next read.
        /// </summary>
        private ArrayList _displayComments;
        private ArrayList _displayBookmarks;
        private ArrayList _displayEdits;
        private IList<ExtendedEditRoleDTO> _displayReviewZones;
        private ArrayList _displayFeedbacks;

        /// <summary>
        /// Paragraph ids that carry comments, bookmarks or edits, plus deleted ones. The comment
        /// and bookmark lists are only rebuilt on a first load, while the edit list is rebuilt on
        /// every LoadEditList.
        /// </summary>
        private ArrayList _commentParaIds;
        private ArrayList _bookmarkParaIds;
        private ArrayList _editParaIds;
        private ArrayList _deletedParaIds;

        private string _inlineEditing;
        private string _inlineEditingMode;

        private NavMode _navigateMode;
        private TabMode _currentTabMode;
        private EditZoneDetails _currentEditObject;
        private bool _markEndMode;
        private CommentMode _commentMode;
        private LoginContext _loginContext;
        private AppManager _appMgr;
        private int _autoRefresh;
        private string _trackedChangeMode;
        private string _exitMode;
        private string _quickAccept;
        private ConfigDTO _quickAcceptConfiguration;
        private bool _highlightParagraph;
        private string _commentLocation;
        private string _defaultView;
        private string _defaultNavigation;
        private bool _showPageBorders;
        private bool _showMandatoryCategorization;

        private BSInterface.BSInterface BsManager { get; }

        public bool ShowTrackChange { get; set; } = true;

        /// <summary>
        /// Not public, so callers construct through Init. The order matters: the login context, the
        /// app manager and BsManager must be set first, because ReviewId, ColorMap and every later
        /// service call depend on them.
        /// </summary>
        ReviewController(HttpContext context, ParticipantDTO participantDto, int referenceDocumentId, int initialDocumentId, string initialParagraphId, string initialDocumentPart, string initialSection, bool showCommentsWindow, int initialModificationCount, string vid, string exitMode) {
            _loginContext = SessionUtils.GetLoginContext(context.Session);
            _appMgr = AppManager.GetInstance(context.Application);
            BsManager = _appMgr.BSInterface;

            _session = context.Session;
            _vid = vid;
            _participantDto = participantDto;
            _reviewDto = participantDto.ReviewDTO;
            // A participant status of "N" is exposed through ParticipantStatus as "P". Any other
            // status is passed through unchanged.
            if (participantDto.Status == "N") {
                ParticipantStatus = "P";
            }
            else {
                ParticipantStatus = participantDto.Status;
            }
            _referenceDocumentId = referenceDocumentId;
            _initialParagraphId = initialParagraphId;
            _initialDocumentPart = initialDocumentPart;
            ShowCommentsWindow = showCommentsWindow;

            // The participant colour map is read once here and stays fixed for the life of the
            // controller.
            ColorMap = BsManager.Reviews().FillParticipantsColor(ReviewId);

            Items = new Hashtable();

            _exitMode = exitMode;

            // The role check only applies to users who are neither system admins nor workgroup
            // monitors, and who enter through the "EnterAnyReview" configuration on the root
            // workgroup. Without that permission, no check is made here.
            if (!BsManager.Authorization().IsSysAdmin(_loginContext) && !BsManager.Authorization().IsWorkgroupMonitor(_loginContext)) { 
                bool isOverride = BsManager.Configs().IsPermittedByConfiguration(_loginContext, ObjectType.WORKGROUP, Workgroups.ROOT_WORKGROUP_ID, "EnterAnyReview");
                if (isOverride) {
                    // Check if user has logged into a workgroup role and it is a more restricted role
                    if (!string.IsNullOrEmpty(_loginContext.WorkgroupRole)) {
                        // The flags of the participant's review role must be a subset of the flags
                        // of the workgroup role the user logged in with. For example, a review
                        // role holding a flag that the workgroup role lacks makes construction
                        // throw InsufficientRolePermission.
                        if (!_appMgr.PermissionSets.GetReviewRole(_participantDto.Role).Flags.IsSubsetOf(_appMgr.PermissionSets.GetWorkgroupRole(_loginContext.WorkgroupRole).Flags)) {
                            throw new TaraUserException(TaraUserExceptionCode.InsufficientRolePermission, Resources.Code.CustomResource3, null);
                        }

                    }
                    else {
                        // Without a workgroup role, the review role flags are compared against the
                        // permission flags held directly by the login context.
                        if (!_appMgr.PermissionSets.GetReviewRole(_participantDto.Role).Flags.IsSubsetOf(_loginContext.PermissionFlags)) {
                            throw new TaraUserException(TaraUserExceptionCode.InsufficientRolePermission, Resources.Code.CustomResource3, null);
                        }
                    }
                }
            }

            // The callback handler sees the half-built controller before any document is loaded. A
            // non-null URL it returns triggers a redirect.
            if (_appMgr.CallBackHandler != null) {
                string redirectUrl = _appMgr.CallBackHandler.EnterReview(_loginContext, this);
                if (redirectUrl != null) {
                    context.Response.Redirect(redirectUrl);
                }
            }

            // Subscribers get the controller and the login context through the event arguments.
            // Any of them may set RedirectUrl, which is checked right after the event is raised.
            EnterReviewEventArgs eventArgs = new EnterReviewEventArgs("TaraWeb.OnEnterReview") {
                ReviewController = this,
                LoginContext = _loginContext
            };

            _appMgr.RaiseEvent(eventArgs);

            if (eventArgs.RedirectUrl != null) {
                context.Response.Redirect(eventArgs.RedirectUrl);
            }

            // The document list has to exist before DocumentId is set. An initial id of 0 selects
            // the first document in the list.
            LoadDocumentList();
            if (initialDocumentId != 0) {
                // Setting DocumentId runs its setter, because _documentId starts at 0. That loads
                // the document DTO, builds the document map and invalidates and reloads the
                // per-document caches.
                DocumentId = initialDocumentId;
            }
            else {
                DocumentId = _documents[0].ObjectId;
            }

            DocumentDTO initialDocumentDto = BsManager.Documents().GetDocument(_loginContext, DocumentId, ReviewId);
            // A negative initial modification count means take the count stored on the document.
            // Any other value, including 0, overrides the count that LoadDocumentDto just copied.
            if (initialModificationCount < 0)
                _modificationCount = initialDocumentDto.ModificationCount;
            else
                _modificationCount = initialModificationCount;
            // Contributors are the participants whose review role carries CONTRIBUTE.
            // HasContributorRight becomes true only when the current subject is one of them.
            _contributors = new List<ParticipantDTO>();
            foreach (ParticipantDTO participant in Participants) {
                if (BsManager.Authorization().HasRequiredPermission(_loginContext, "Review", participant.Role, "CONTRIBUTE")) {
                    _contributors.Add(participant);
                    if (participant.SubjectId == _loginContext.SubjectId)
                        HasContributorRight = true;
                }
            }

            int subReviewCount = BsManager.Participants().GetParticipantsSubReviewCountByReviewId(_loginContext, _loginContext.SubjectId, ReviewId, true);
            bool isSubReviewOwnerReadOnlyInMasterReview = BsManager.Configs().IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "SubReviewOwnerReadOnlyInMasterReview");
            // When the "SubReviewOwnerReadOnlyInMasterReview" configuration is on and the subject
            // owns at least one sub-review here but is not the review owner, all three rights are
            // turned off. This makes IsReviewer false.
            if (isSubReviewOwnerReadOnlyInMasterReview && subReviewCount != 0 && _loginContext.SubjectId != _reviewDto.OwnerId) {
                _hasCommentRight = false;
                _hasProposeChangeRight = false;
                _hasReplyRight = false;
            }
            else {
                _hasCommentRight = BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "COMMENT");
                _hasProposeChangeRight = BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "CHANGE");
                _hasReplyRight = BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "REPLY");
            }

            // HasAuthorRight is a participant right read once here. IsAuthor, by contrast, asks
            // for the AUTHOR flag on the participant's role each time it is read.
            HasAuthorRight = BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "AUTHOR");

            // Setting SectionId before the preferences are loaded can already set the view mode
            // and clear caches. LoadUserPreference may then override the view mode again.
            SectionId = initialSection;
            LoadUserPreference();

            // The review-zone maps must be built before LoadCommentList, which reads
            // _currentSubjectReviewzoneParaIds to hide comments in hidden zones. The true
            // arguments make the comment and bookmark loads initialise their paragraph id lists.
            _reviewZoneEnabled = CheckForReviewZoneEnable();
            LoadReviewZoneList();
            LoadCommentList(true);
            LoadBookmarkList(true);
            LoadEditList();

            LastUpdate = DateTime.Now;
            ShowCommentNumber = BsManager.Configs().IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "CommentNumber");

            LinkedReviewId = BsManager.Reviews().GetLinkedReviewId(_loginContext, ReviewId);
            _comparisonDocuments = GetComparisonDocuments();

            // Stores a default comment selection in the session under this controller's view id.
            // FillListCommentParams reads it back when the comment mode is CUSTOM.
            CommentSelector.MakeDefaultCommentSelection(_session, "ReviewController", _vid, true, null);

            // The default role and the enabled flag are computed again after all lists are loaded,
            // so they reflect the participant list as it stands now.
            _defaultReviewZoneRole = GetSubjectDefaultReviewZoneRole();
            _reviewZoneEnabled = CheckForReviewZoneEnable();
            // A document of type "FB" opens on the feedback tab instead of the tab chosen by the
            // default navigation.
            if (initialDocumentDto.DocumentType == "FB") {
                _currentTabMode = TabMode.FEEDBACKS;
            }
        }

        // for initialization from page render function (RenderTranslationPanel)
        internal ReviewController(
            BSInterface.BSInterface bsManager, 
            ReviewDTO reviewDto = null,
            DocumentDTO documentDto = null,
            FileFormatDTO fileFormatDto = null) {

            // Only BsManager and the passed DTOs are set. The login context, the app manager and
            // the session stay null, so only members that need nothing beyond these fields can be
            // used on such an instance.
            this.BsManager = bsManager;
            this._reviewDto = reviewDto;
            this._documentDto = documentDto;
            this._fileFormat = fileFormatDto;
        }

        /// <summary>
        /// One Reviews service call is made per document in the review. Reading Documents here
        /// loads the document list if it is not loaded yet.
        /// </summary>
        Dictionary<int, int> GetComparisonDocuments() {
            Dictionary<int, int> comparisonDocuments = new Dictionary<int, int>();

            foreach (int documentId in Documents.Select(x => x.ObjectId)) {
                comparisonDocuments[documentId] = BsManager.Reviews().GetComparisonDocumentId(_loginContext, documentId);
            }

            return comparisonDocuments;
        }

        #region checking
        /// <summary>
        /// Returns true only when the paragraph lies in the range of an open edit whose
        /// EditInWordStatus is "E", "G" or "L". Completed edits are excluded by the list
        /// parameters.
        /// </summary>
        private bool CheckExistingEdit(string paraId) {
            bool isCommentInEdit = false;
            bool isTranslationInProgress = false;

            ListEditDTO listDTO = new ListEditDTO();
            listDTO.ReviewId = ReviewId;
            listDTO.DocumentId = DocumentId;
            listDTO.NotIncludeCompletedEdit = true;
            listDTO.IsEditInWordEnabled = true;

            EditDTO[] edits = BsManager.Edits().ListEdits(_loginContext, listDTO);
            // The version suffix is removed, so "15.V2" is matched as "15". Range entries are
            // stripped the same way, so the range entry "15.V3" also matches "15".
            string restructuredParaId = RestructParagraphId(paraId);

            // check if paraId presents in any edit
            foreach (EditDTO edit in edits) {
                // GetExistingRange gives the paragraph ids an edit currently covers. Each one is
                // version-stripped before comparison, so the paragraph matches regardless of
                // version suffix.
                string[] paras = BsManager.Edits().GetExistingRange(_loginContext, DocumentId, edit);
                if (paras != null) {
                    foreach (string p in paras) {
                        if (RestructParagraphId(p) == restructuredParaId) {
                            isCommentInEdit = true;
                            break;
                        }
                    }
                }

                // if paraId exists in edit, check if the edit is active... i.e., not closed or completed
                if (isCommentInEdit) {
                    // Only the first edit found to contain the paragraph decides the result. The
                    // loop breaks right after it, even if that edit's status is not one of the
                    // three.
                    if (edit.EditInWordStatus == "E" || edit.EditInWordStatus == "G" || edit.EditInWordStatus == "L") {
                        isTranslationInProgress = true;
                    }
                    break; 
                }
            }

            return isTranslationInProgress;
        }
        #endregion
        #region factories

        /// <summary>
        /// Returns whatever the session holds under the view-specific key. When nothing is stored
        /// there, the cast of the missing value yields null.
        /// </summary>
        public static ReviewController Get(HttpSessionStateBase session, string vid) {
            return (ReviewController)session["ReviewController" + vid];
        }

        public static ReviewController Get(HttpSessionState session, string vid) {
            return Get(new HttpSessionStateWrapper(session), vid);
        }

        /// <summary>
        /// Builds the controller and stores it under "ReviewController" plus vid, replacing any
        /// entry already stored under that key.
        /// </summary>
        public static ReviewController Init(HttpContext context, ParticipantDTO participantDto, int referenceDocumentId, int initialDocumentId, string initialParagraphId, string initialDocumentPart, string initialSection, bool showCommentsWindow, int initialModificationCount, string vid, string exitMode) {
            ReviewController ctrl = new ReviewController(context, participantDto, referenceDocumentId, initialDocumentId, initialParagraphId, initialDocumentPart, initialSection, showCommentsWindow, initialModificationCount, vid, exitMode);
            context.Session["ReviewController" + vid] = ctrl;
            return ctrl;
        }

        /// <summary>
        /// Dispose runs first, so the callback handler and the leave event still see the controller
        /// before it is removed from the session.
        /// </summary>
        public void Clear(HttpSessionState session, string vid) {
            Dispose();
            session.Remove("ReviewController" + vid);
        }
        #endregion

        #region call-outs for re-loading

        /// <summary>
        /// The lock pairs with the lock in GetCommentList, so a reload in progress on another
        /// thread is not interleaved with the reset.
        /// </summary>
        public void RefreshCommentList() {
            lock (this) {
                _displayComments = null;
            }
        }

        /// <summary>
        /// Both arrays are nulled together. LoadDocumentDto then goes through Documents and
        /// ReviewDocuments, which reload them, and it re-picks the current document's DTOs.
        /// </summary>
        public void RefreshDocumentList() {
            _documents = null;
            _reviewDocuments = null;

            LoadDocumentDto();
        }

        public void RefreshFeedbackList() {
            _displayFeedbacks = null;
        }

        public void RefreshBookmarkList() {
            _displayBookmarks = null;
        }

        public void RefreshEditList() {
            _displayEdits = null;
        }

        public void RefreshReviewZoneList() {
            lock (this) {
                _displayReviewZones = null;
            }
        }

        /// <summary>
        /// Unlike the other Refresh methods, this one reloads the review-zone list at once instead
        /// of leaving it for the next read.
        /// </summary>
        public void RefreshOwnerReviewZoneList() {
            RefreshReviewZoneList();
            GetOwnerReviewZoneList();
        }

        /// <summary>
        /// Format and adapter are looked up again by the current document's format name, because a
        /// document switch can change the format.
        /// </summary>
        public void RefreshDocumentMap() {
            _fileFormat = _appMgr.FileFormatList.GetFormat(DocumentDTO.FormatName);
            _fileFormatAdapter = _appMgr.GetFileFormatAdapter(DocumentDTO.FormatName);
            // A document map is built from the table of contents only for formats that support
            // one, or for PDFs reviewed as images. The word map is added only for
            // collaborative-editing formats, and both maps are null otherwise.
            if (_fileFormat.SupportsDocumentMap || AllowPdfAsImageReview) {
                XmlElement tableOfContents = BsManager.Documents().GetTableOfContents(_loginContext, _documentId, ReviewId);
                _documentMap = _appMgr.GetFileFormatAdapter(_fileFormat.FormatName).GetDocumentMap(tableOfContents, false);

                if (_fileFormat.SupportsCollaborativeEditing) {
                    _wordDocumentMap = new WordDocumentMap(tableOfContents, true);
                }
                else {
                    _wordDocumentMap = null;
                }
            }
            else {
                _documentMap = null;
                _wordDocumentMap = null;
            }

            // reset the view mode to normal if the current view mode is not valid
            bool viewModeIsValid = false;
            // A view mode carried over from the previous document falls back to normal when the
            // new format does not list it.
            foreach (FileFormatViewModeDTO viewMode in _fileFormat.ViewModes) {
                if (viewMode.Name == ViewModeName) {
                    viewModeIsValid = true;
                    break;
                }
            }
            if (!viewModeIsValid) {
                ViewModeName = VIEW_MODE_NAME_NORMAL;
            }

            bool normalViewModeIsValid = false;
            foreach (FileFormatViewModeDTO viewMode in _fileFormat.ViewModes) {
                if (viewMode.Name == VIEW_MODE_NAME_NORMAL) {
                    normalViewModeIsValid = true;
                    break;
                }
            }
            // When the previous document offered only layout and the new one also offers normal,
            // the user's default view replaces the forced layout. For example, moving from a
            // layout-only document to one with both modes while in layout switches to
            // _defaultView.
            if (normalViewModeIsValid && _previousFormatSupportLayoutOnly && ViewModeName == VIEW_MODE_NAME_LAYOUT) {
                ViewModeName = _defaultView;
            }

            // Recorded after the check above so that it describes this document for the next
            // switch. It is true only when the format lists exactly one view mode named layout.
            _previousFormatSupportLayoutOnly = _fileFormat.ViewModes.Length == 1 && _fileFormat.ViewModes[0].Name == VIEW_MODE_NAME_LAYOUT;

            // Set the SectionId - this will reset the view mode for the document map formats
            if (_viewModeName == VIEW_MODE_NAME_LAYOUT) {
                // In layout, a PDF gets a first section only when reviewed as an image. Every
                // other format starts on its document map's first section.
                if (_fileFormat.FormatName == "PDF") {
                    if (AllowPdfAsImageReview)
                        SectionId = _documentMap.FirstSectionId;
                    else
                        SectionId = null;
                }
                else SectionId = _documentMap.FirstSectionId;
            }
            else {
                // In the normal view, only the listed "MSExcel" format names keep a section, the
                // map's first section. All other formats clear it.
                if (_fileFormat.FormatName == "MSExcelXlsx" || _fileFormat.FormatName == "MSExcel" ||
                    _fileFormat.FormatName == "MSExcelXlsm" || _fileFormat.FormatName == "MSExcelXltm" ||
                    _fileFormat.FormatName == "MSExcelXltx" || _fileFormat.FormatName == "MSExcelXlam" ||
                    _fileFormat.FormatName == "MSExcelXlsb" || _fileFormat.FormatName == "MSExcelXlt")
                    SectionId = _documentMap.FirstSectionId;
                else
                    SectionId = null;

            }
        }

        /// <summary>
        /// Copies the tracked-change mode and applies the same comment filter used for the comment
        /// list, so markup and list agree.
        /// </summary>
        public void FillDocMarkupParams(DocMarkUpParamsDTO paramsDto) {
            paramsDto.TrackedChangeMode = _trackedChangeMode;
            FillListCommentParams(paramsDto.ListCommentParamsDTO);
        }

        /// <summary>
        /// CUSTOM applies the selection saved in the session for this view. OPEN restricts to
        /// status "O". ALL leaves the parameters untouched.
        /// </summary>
        public void FillListCommentParams(ListCommentParamsDTO paramsDto) {
            if (_commentMode == CommentMode.CUSTOM) {
                CommentSelector.FillListCommentParams(paramsDto, CommentSelector.GetSelection(_session, "ReviewController", _vid), false);
            }
            else if (_commentMode == CommentMode.OPEN) {
                paramsDto.Status = new string[] { "O" };
            }
        }

        #endregion

        #region loading of document
        /// <summary>
        /// Resets the per-document state: the modification count, the NBSP replacement entity, the
        /// hard-refresh prompt, the mark-end mode and the current edit object. If no document
        /// matches _documentId, the previous values stay.
        /// </summary>
        void LoadDocumentDto() {
            foreach (DocumentDTO document in Documents) {
                if (document.ObjectId == _documentId) {
                    _documentDto = document;
                    _modificationCount = document.ModificationCount;
                    _currentNBSPReplacementEntity = BsManager.Documents().GetNBSPReplacementEntity(_loginContext, document);
                    _needHardRefreshPrompt = false;
                    _markEndMode = false;
                    _currentEditObject = null;
                    break;
                }
            }

            // The review-document entry is looked up separately, because ReferenceOnly and IsClone
            // come from it rather than from the document DTO.
            foreach (ReviewDocumentDTO reviewDocument in ReviewDocuments) {
                if (reviewDocument.DocumentId == _documentId) {
                    _reviewDocumentDto = reviewDocument;
                    break;
                }
            }
        }

        /// <summary>
        /// Double-checked load: the cheap null test avoids taking the lock, and the second test
        /// inside the lock stops two threads from both loading. ForceRefreshReviewZoneEnabled nulls
        /// the list to force a reload.
        /// </summary>
        void LoadParticipantList() {
            if (_participants != null)
                return;

            lock (this) {
                if (_participants != null)
                    return;
                _participants = new List<ParticipantDTO>(BsManager.Participants().ListParticipants(_loginContext, ReviewId, true));
            }
        }

        /// <summary>
        /// Only the first null test guards the load. Once loaded, the list stays until
        /// RefreshDocumentList nulls it.
        /// </summary>
        void LoadDocumentList() {
            if (_documents != null)
                return;

            lock (this) {
                // The "ReviewFailedDocument" configuration is passed to the listing call and also
                // drives the ConvertStatus filter below.
                bool checkTranslationStatus = BsManager.Configs().IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "ReviewFailedDocument"); ;

                bool showCheckTranslationDocument = checkTranslationStatus;
                _reviewDocuments = BsManager.Documents().ListReviewDocuments(_loginContext, ReviewId, true, showCheckTranslationDocument);

                int tempDocumentId = 0;
                if (_referenceDocumentId != 0) {
                    tempDocumentId = _referenceDocumentId;
                }

                // In reference mode, the review documents narrow to the one whose DocumentId
                // equals the reference id. If none matches, the full list stays.
                if (tempDocumentId != 0) {
                    foreach (ReviewDocumentDTO reviewDocument in _reviewDocuments) {
                        if (reviewDocument.DocumentId == tempDocumentId) {
                            _reviewDocuments = new ReviewDocumentDTO[] { reviewDocument };
                        }
                    }
                }

                ArrayList tempDocuments = new ArrayList();
                foreach (ReviewDocumentDTO reviewDocument in _reviewDocuments) {
                    // With the configuration on, only documents whose ConvertStatus is "C" or "F"
                    // become navigable. _reviewDocuments is not filtered the same way, so the two
                    // arrays can differ in length.
                    if (checkTranslationStatus) {
                        if (reviewDocument.DocumentDTO.ConvertStatus.Equals("C") || reviewDocument.DocumentDTO.ConvertStatus.Equals("F")) {
                            tempDocuments.Add(reviewDocument.DocumentDTO);
                        }
                    }
                    else {
                        tempDocuments.Add(reviewDocument.DocumentDTO);
                    }
                }
                _documents = tempDocuments.ToArray(typeof(DocumentDTO)) as DocumentDTO[];
            }
        }
        #endregion
        #region loading of comments
        /// <summary>
        /// Builds the comment list in two passes: a visibility filter by review-zone role and
        /// paragraph validity, then the format adapter's display decision. A first load also
        /// rebuilds the comment and deleted paragraph id lists.
        /// </summary>
        void LoadCommentList(bool firstLoad) {
            ListCommentParamsDTO paramsDto = new ListCommentParamsDTO();
            paramsDto.ReviewId = ReviewId;
            paramsDto.DocumentId = _documentId;
            paramsDto.HeadCommentsOnly = false;
            paramsDto.IncludeSubjectDto = true;
            // Comment types "C" and "P" are requested, and the modification count ties the listing
            // to the document version the user is viewing.
            paramsDto.CommentTypes = new string[] { "C", "P" };
            paramsDto.ModificationCount = _modificationCount;

            FillListCommentParams(paramsDto);
            List<CommentDTO> comments = new List<CommentDTO>(BsManager.Comments().ListPermissibleComments(_loginContext, paramsDto));

            _displayComments = new ArrayList();
            if (firstLoad) {
                _commentParaIds = new ArrayList();
                _deletedParaIds = new ArrayList();
            }

            // The current subject's participant review-zone role defaults to "Reviewer" when it is
            // empty. It stays "" when the subject is not a participant.
            string currentSubjectReviewZoneRole = "";
            foreach (ParticipantDTO currentParticipant in Participants) {
                if (currentParticipant.SubjectId == _loginContext.SubjectId) {
                    currentSubjectReviewZoneRole = SharedUtils.NVL(currentParticipant.ReviewZoneRole, "Reviewer");
                    break;
                }
            }

            //check for comments tab with document comments and also reviewZone rights
            var filteredComment = new ArrayList();
            // Only thread heads are kept, meaning comments whose ObjectId equals their
            // ThreadCommentId, so replies never become separate entries.
            foreach (CommentDTO comment in comments.Where(c => c.ObjectId == c.ThreadCommentId).ToList()) {
                ExtendedEditRoleDTO extendedEditRole = null;
                if (_currentSubjectReviewzoneParaIds != null && _currentSubjectReviewzoneParaIds.ContainsKey(comment.ParagraphId))
                    extendedEditRole = _currentSubjectReviewzoneParaIds[comment.ParagraphId];
                // For a subject whose own role is "Hidden" on one of the MSWord formats, a comment
                // shows only inside a zone that gives the subject a non-hidden role. Document
                // comments, with paragraph "-1", also show when review zones are enabled.
                if (currentSubjectReviewZoneRole == "Hidden" && (_documentDto.FormatName == "MSWord" || _documentDto.FormatName == "MSWordDocx" || _documentDto.FormatName == "MSWordRtf" || _documentDto.FormatName == "MSWordDocm" || _documentDto.FormatName == "MSWordDot" || _documentDto.FormatName == "MSWordDotm" || _documentDto.FormatName == "MSWordDotx")) {
                    if (extendedEditRole != null) {
                        if (extendedEditRole.ReviewZoneRole != "Hidden") {
                            filteredComment.Add(comment); //add any normal comments
                        }
                    }

                    if (comment.ParagraphId == "-1" && IsReviewZoneEnabled && (_documentDto.FormatName == "MSWord" || _documentDto.FormatName == "MSWordDocx" || _documentDto.FormatName == "MSWordRtf" || _documentDto.FormatName == "MSWordDocm" || _documentDto.FormatName == "MSWordDot" || _documentDto.FormatName == "MSWordDotm" || _documentDto.FormatName == "MSWordDotx")) {
                        filteredComment.Add(comment); //document comments, show to all users with review zone feature
                    }
                }
                else {
                    if (extendedEditRole != null) {
                        if (extendedEditRole.ReviewZoneRole != "Hidden") {
                            // In collaborative editing of the MSWord formats, a comment inside a
                            // visible zone must also point to a paragraph the word map still
                            // knows. Comments in zones where the subject is "Hidden" are dropped
                            // in every format.
                            if (EditingEnabled && FileFormatDTO.SupportsDocumentMap && FileFormatDTO.SupportsCollaborativeEditing && (_documentDto.FormatName == "MSWord" || _documentDto.FormatName == "MSWordDocx" || _documentDto.FormatName == "MSWordRtf" || _documentDto.FormatName == "MSWordDocm" || _documentDto.FormatName == "MSWordDot" || _documentDto.FormatName == "MSWordDotm" || _documentDto.FormatName == "MSWordDotx")) {
                                if (WordDocumentMap.ParagraphIdIsValid(comment.ParagraphId)) {
                                    filteredComment.Add(comment);
                                }
                            }
                            else {
                                filteredComment.Add(comment);
                            }
                        }
                    }
                    else {
                        // Outside any zone of the subject, collaborative MSWord documents keep
                        // only comments on valid paragraphs or document comments ("-1"). Other
                        // formats keep everything.
                        if (EditingEnabled && FileFormatDTO.SupportsDocumentMap && FileFormatDTO.SupportsCollaborativeEditing && (_documentDto.FormatName == "MSWord" || _documentDto.FormatName == "MSWordDocx" || _documentDto.FormatName == "MSWordRtf" || _documentDto.FormatName == "MSWordDocm" || _documentDto.FormatName == "MSWordDot" || _documentDto.FormatName == "MSWordDotm" || _documentDto.FormatName == "MSWordDotx")) {
                            if (WordDocumentMap.ParagraphIdIsValid(comment.ParagraphId) || comment.ParagraphId == "-1") {
                                filteredComment.Add(comment);
                            }
                        }
                        else {
                            filteredComment.Add(comment);
                        }
                    }
                }
            }

            // apply the comment filter
            foreach (CommentDTO comment in filteredComment) {
                bool add;
                // Formats without a document map show every comment, except PDFs reviewed as
                // images, which defer to the adapter like map-based formats do.
                if (!_fileFormat.SupportsDocumentMap) {
                    if (AllowPdfAsImageReview)
                        add = _fileFormatAdapter.DecideWhetherToDisplayComment(this, comment);
                    else
                        add = true;
                }
                else {
                    add = _fileFormatAdapter.DecideWhetherToDisplayComment(this, comment);
                }
                
                if (add) {
                    _displayComments.Add(comment);
                }
                // make sure that the index isn't being changed by another thread that happened to call this method first
                if (firstLoad) {
                    // The id is recorded even when the adapter hides the comment, and duplicates
                    // are kept, one entry per comment.
                    _commentParaIds.Add(comment.ParagraphId);
                }
            }
        }

        /// <summary>
        /// Reads the field into a local first, so a concurrent RefreshCommentList that sets it to
        /// null between the test and the return cannot make this method return null.
        /// </summary>
        public ArrayList GetCommentList() {
            ArrayList tempList = _displayComments;
            if (tempList != null) {
                return tempList;
            }
            lock (this) {
                if (_displayComments == null) {
                    LoadCommentList(false);
                }
                return _displayComments;
            }
        }

        /// <summary>
        /// Finds the first comment on paraId and moves to the next comment on a different
        /// paragraph, or to the previous one. For example, with comments on paragraphs 3, 3 and 7
        /// and paraId "3", forward returns index 2 and backward reports no more at index 0.
        /// </summary>
        public NavigationTarget NavigateByComment(string paraId, bool forward) {
            bool noMore = false;
            ArrayList comments = GetCommentList();

            // find the current comment
            int currentIndex = -1;
            for (int i = 0; i < comments.Count; i++) {
                if (((CommentDTO)comments[i]).ParagraphId.Equals(paraId)) {
                    currentIndex = i;
                    break;
                }
            }

            int newIndex;
            // No comment sits on paraId. An empty list gives index -1, open mode with a non-blank
            // paraId searches for the nearest comment, and anything else starts at the first
            // comment.
            if (currentIndex == -1) {
                if (comments.Count == 0) {
                    newIndex = -1;
                    noMore = true;
                }
                else if (_commentMode == CommentMode.OPEN && paraId != null && paraId.Trim() != "") {
                    // Open comments but no match for the current selected para, search for the nearest one	
                    for (int i = 0; i < comments.Count; i++) {
                        // Document comments ("-1") never take part in the nearest-comment search.
                        if (((CommentDTO)comments[i]).ParagraphId != "-1") {
                            // Ids are left-padded with zeros to a common length so that numeric
                            // order holds. For example, paraId "12" and comment "9" give padLength
                            // 2, and "09" sorts before "12".
                            int padLength = paraId.Length >= ((CommentDTO)comments[i]).ParagraphId.Length ? paraId.Length : ((CommentDTO)comments[i]).ParagraphId.Length;

                            // When either id has a dot, the pad length becomes the length of the
                            // part before that dot. For "12.3", the pad length is 2.
                            if (paraId.Contains(".") || ((CommentDTO)comments[i]).ParagraphId.Contains(".")) {
                                string sparaId;
                                if (paraId.Contains(".")) {
                                    sparaId = paraId.Substring(0, paraId.IndexOf("."));
                                }
                                else {
                                    sparaId = ((CommentDTO)comments[i]).ParagraphId.Substring(0, ((CommentDTO)comments[i]).ParagraphId.IndexOf("."));
                                }
                                padLength = sparaId.Length;
                            }


                            // The "PowerPoint" and "PowerPointX" formats compare the raw ids
                            // without padding.
                            if (_documentDto.FormatName == "PowerPoint" || _documentDto.FormatName == "PowerPointX") {
                                if (((CommentDTO)comments[i]).ParagraphId.CompareTo(paraId) > 0 & forward) {
                                    currentIndex = i;
                                    break;
                                }
                                else if (((CommentDTO)comments[i]).ParagraphId.CompareTo(paraId) < 0 & !forward) {
                                    if (comments.Count == i && i > 0)
                                        currentIndex = i - 1;
                                    else
                                        currentIndex = i;
                                    // no break here because need to search till the last comment
                                }
                            }
                            else {
                                // Forward stops at the first comment whose padded id is greater.
                                // Backward keeps scanning and keeps the last comment in list order
                                // whose id is smaller. When nothing qualifies, the index stays -1.
                                if (((CommentDTO)comments[i]).ParagraphId.PadLeft(padLength, '0').CompareTo(paraId.PadLeft(padLength, '0')) > 0 & forward) {
                                    currentIndex = i;
                                    break;
                                }
                                else if (((CommentDTO)comments[i]).ParagraphId.PadLeft(padLength, '0').CompareTo(paraId.PadLeft(padLength, '0')) < 0 && !forward) {
                                    if (comments.Count == i && i > 0)
                                        currentIndex = i - 1;
                                    else
                                        currentIndex = i;

                                    // no break here because need to search till the last comment
                                }
                            }

                        }
                    }
                    // An index of -1 left by the search turns into a target with paragraph "-1".
                    newIndex = currentIndex;
                }
                else {
                    newIndex = 0;
                }
            }
            else {
                // Forward skips the other comments on the same paragraph. Running past the end
                // clamps to the last comment and sets noMore.
                if (forward) {
                    for (int i = currentIndex; ; ) {
                        i++;
                        if (!(i < comments.Count)) {
                            newIndex = comments.Count - 1;
                            noMore = true;
                            break;
                        }
                        if (!((CommentDTO)comments[i]).ParagraphId.Equals(paraId)) {
                            newIndex = i;
                            break;
                        }
                    }
                }
                else {
                    // Backward steps one position. Since currentIndex is the first comment on
                    // paraId, the entry before it lies on another paragraph.
                    if (currentIndex == 0) {
                        noMore = true;
                        newIndex = 0;
                    }
                    else
                        newIndex = currentIndex - 1;
                }
            }

            // A target with paragraph "-1" means there is nothing to navigate to.
            NavigationTarget target = new NavigationTarget();
            if (newIndex == -1) {
                target.ParagraphId = "-1";
                target.CommentId = null;
            }
            else {
                CommentDTO comment = (CommentDTO)comments[newIndex];
                target.ParagraphId = comment.ParagraphId;
				//Navigate only for specific navigation type	
                if (_navigateMode == NavMode.CONTENTS || _navigateMode == NavMode.BOOKMARKS || _navigateMode == NavMode.EDITS) {             
                    target.CommentId = null;
                }
                else {                
                    target.CommentId = comment.ObjectId.ToString();
                }
            }
            target.NoMoreComments = noMore;
            return target;
        }
        #endregion

        #region loading of bookmarks

        /// <summary>
        /// Lists only the current subject's own bookmarks. On a first load it also rebuilds the
        /// list of bookmark paragraph ids.
        /// </summary>
        void LoadBookmarkList(bool firstLoad) {
            ListBookmarkParamsDTO paramsDto = new ListBookmarkParamsDTO();
            paramsDto.ReviewId = ReviewId;
            paramsDto.DocumentId = _documentId;
            paramsDto.IncludeSubjectDto = true;
            paramsDto.SubjectIds = new int[] { _loginContext.SubjectId };

            BookmarkDTO[] bookmarks = BsManager.Bookmarks().ListBookmarks(_loginContext, paramsDto);
            _displayBookmarks = new ArrayList();

            if (firstLoad) {
                _bookmarkParaIds = new ArrayList();
            }

            foreach (BookmarkDTO bookmark in bookmarks) {
                bool add;
                // Formats without a document map show every bookmark. Others ask the adapter,
                // which can take the current section and view into account.
                if (!_fileFormat.SupportsDocumentMap) {
                    add = true;
                }
                else {
                    add = _fileFormatAdapter.DecideWhetherToDisplayBookmark(this, bookmark);
                }
                if (add) {
                    _displayBookmarks.Add(bookmark);
                }
                // make sure that the index isn't being changed by another thread that happened to call this method first
                if (firstLoad) {
                    // Unlike comment paragraphs, bookmark paragraphs are stored once each, even
                    // when several bookmarks share one.
                    if (!_bookmarkParaIds.Contains(bookmark.ParagraphId))
                        _bookmarkParaIds.Add(bookmark.ParagraphId);
                }
            }
        }

        /// <summary>
        /// Double-checked lazy load of the feedback paragraph listing for the current document.
        /// RefreshFeedbackList nulls it to force a reload.
        /// </summary>
        public ArrayList GetFeedbackList() {
            if (_displayFeedbacks == null) {
                lock (this) {
                    if (_displayFeedbacks == null) {
                        _displayFeedbacks = new ArrayList(BsManager.Feedback().GetFeedbackParagraphListing(_loginContext, _documentId));
                    }
                }
            }
            return _displayFeedbacks;
        }

        /// <summary>
        /// The reload passes false, so the bookmark paragraph id list built on the first load is
        /// left untouched.
        /// </summary>
        public ArrayList GetBookmarkList() {
            if (_displayBookmarks == null) {
                lock (this) {
                    if (_displayBookmarks == null) {
                        LoadBookmarkList(false);
                    }
                }
            }
            return _displayBookmarks;
        }

        /// <summary>
        /// Same stepping rules as NavigateByComment, minus the nearest-paragraph search: an
        /// unmatched paraId starts at the first bookmark, and an empty list yields paragraph "-1".
        /// </summary>
        public NavigationTarget NavigateByBookmark(string paraId, bool forward) {
            bool noMore = false;
            ArrayList bookmarks = GetBookmarkList();

            // find the current bookmark
            int currentIndex = -1;
            for (int i = 0; i < bookmarks.Count; i++) {
                if (((BookmarkDTO)bookmarks[i]).ParagraphId.Equals(paraId)) {
                    currentIndex = i;
                    break;
                }
            }

            int newIndex;
            if (currentIndex == -1) {
                if (bookmarks.Count == 0) {
                    newIndex = -1;
                    noMore = true;
                }
                else {
                    newIndex = 0;
                }
            }
            else {
                if (forward) {
                    for (int i = currentIndex; ; ) {
                        i++;
                        if (!(i < bookmarks.Count)) {
                            newIndex = bookmarks.Count - 1;
                            noMore = true;
                            break;
                        }
                        if (!((BookmarkDTO)bookmarks[i]).ParagraphId.Equals(paraId)) {
                            newIndex = i;
                            break;
                        }
                    }
                }
                else {
                    if (currentIndex == 0) {
                        noMore = true;
                        newIndex = 0;
                    }
                    else {
                        newIndex = currentIndex - 1;
                    }
                }
            }

            NavigationTarget target = new NavigationTarget();
            if (newIndex == -1) {
                target.ParagraphId = "-1";
                target.BookmarkId = null;
            }
            else {
                // The bookmark id is suppressed in contents, comment and edit navigation, so only
                // the paragraph is navigated to.
                BookmarkDTO bookmark = (BookmarkDTO)bookmarks[newIndex];
                target.ParagraphId = bookmark.ParagraphId;

				//Navigate only for specific navigation type
				if (_navigateMode == NavMode.CONTENTS || _navigateMode == NavMode.COMMENTS ||_navigateMode == NavMode.EDITS) {             
                    target.BookmarkId = null;
                }
                else {                
                    target.BookmarkId = bookmark.ObjectId.ToString();
                }
            }
            target.NoMoreBookmarks = noMore;
            return target;
        }
        #endregion

        #region loading of edits
        /// <summary>
        /// Rebuilds the edit display list and both edit paragraph indexes from the open edits on
        /// every call. Each edit also gets its contributor roles attached, which
        /// HasEditzoneLockPermission reads later.
        /// </summary>
        public void LoadEditList() {
            ListEditDTO edits = new ListEditDTO();
            edits.ReviewId = ReviewId;
            edits.DocumentId = _documentId;
            edits.IncludeSubjectDto = true;
            edits.IsEditInWordEnabled = true;
            edits.NotIncludeCompletedEdit = true;

            EditDTO[] arrEdits = BsManager.Edits().ListEdits(_loginContext, edits);
            _displayEdits = new ArrayList();
            _editParaIds = new ArrayList();
            _editzoneParaIds = new Dictionary<string, EditDTO>();

            foreach (EditDTO currentEdit in arrEdits) {
                bool add;
                // The display decision uses only the edit's start paragraph. Every edit still
                // contributes its paragraphs to the indexes below, whether or not it is displayed.
                if (!_fileFormat.SupportsDocumentMap) {
                    add = true;
                }
                else {
                    add = _fileFormatAdapter.DecideWhetherToDisplayEdit(this, currentEdit.StartParagraphId);
                }
                if (add) {
                    _displayEdits.Add(currentEdit);
                }

                // One ListParticipantEditRole call is made per edit, asking only for contributor
                // roles.
                ListEditRoleDTO editRoleListDTO = new ListEditRoleDTO();
                editRoleListDTO.EditId = currentEdit.ObjectId;
                editRoleListDTO.IsContributor = true;
                currentEdit.EditRoleDTOs = BsManager.Edits().ListParticipantEditRole(_loginContext, editRoleListDTO).ToList();

                string[] existingPara = BsManager.Edits().GetExistingRange(_loginContext, _documentId, currentEdit);
                if (existingPara != null) {
                    for (int x = 0; x < existingPara.Length; x++) {
                        // Only word-editable edits enter the edit-zone map, while every edit's
                        // paragraphs enter _editParaIds. Both keep the first occurrence of a
                        // paragraph.
                        if (currentEdit.IsEditInWordEnabled)
                            if (!_editzoneParaIds.ContainsKey(existingPara[x]))
                                _editzoneParaIds.Add(existingPara[x], currentEdit);
                        if (!_editParaIds.Contains(existingPara[x]))
                            _editParaIds.Add(existingPara[x]);
                    }
                }
            }
        }

        /// <summary>
        /// A subject who is not a participant gets "author", "reviewer", "monitor" or "viewer", in
        /// that order of precedence, based on rights. A participant gets the stored role when one
        /// is set, else "reviewer" or "viewer".
        /// </summary>
        public string GetSubjectDefaultReviewZoneRole() {
            string reviewZoneRole;
            List<ParticipantDTO> currentParticipantDTO = Participants.FindAll(searchResult => searchResult.SubjectId == _loginContext.SubjectId);
            if (currentParticipantDTO.Count == 0) {
                if (BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "AUTHOR"))
                    reviewZoneRole = "author";
                else if (BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "COMMENT") || BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "CHANGE"))
                    reviewZoneRole = "reviewer";
                else {
                    if (BsManager.Authorization().IsWorkgroupMonitor(_loginContext))
                        reviewZoneRole = "monitor";
                    else
                        reviewZoneRole = "viewer";
                }
            }
            else {
                if (!string.IsNullOrEmpty(currentParticipantDTO[0].ReviewZoneRole))
                    reviewZoneRole = currentParticipantDTO[0].ReviewZoneRole;
                else if (BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "COMMENT") || BsManager.Authorization().HasParticipantRight(_loginContext, _reviewDto.ObjectId, _loginContext.SubjectId, 0, "CHANGE"))
                    reviewZoneRole = "reviewer";
                else
                    reviewZoneRole = "viewer";
            }

            // The result is always lower-cased with the invariant culture, so a stored "Hidden"
            // comes back as "hidden".
            return reviewZoneRole.ToLower(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Inside one of the current subject's zones, the zone's role is used, with an empty role
        /// reading as "reviewer". Outside, the default role applies.
        /// </summary>
        public string GetSubjectReviewZoneRole(string paraId) {
            if (_currentSubjectReviewzoneParaIds.ContainsKey(paraId)) {
                ExtendedEditRoleDTO currentExtendedEditRoleDTO = _currentSubjectReviewzoneParaIds[paraId];
                return SharedUtils.NVL(currentExtendedEditRoleDTO.ReviewZoneRole, "reviewer").ToLower(CultureInfo.InvariantCulture);
            }
            else {
                return _defaultReviewZoneRole.ToLower(CultureInfo.InvariantCulture);
            }
        }




        /// <summary>
        /// Rebuilds the role maps for all subjects and the list of the current subject's own zones
        /// that have a role and pass the format's display check. Zones of completed edits are
        /// excluded.
        /// </summary>
        public void LoadReviewZoneList() {
            _reviewzoneParaIds = new Dictionary<string, ExtendedEditRoleDTO>();
            _currentSubjectReviewzoneParaIds = new Dictionary<string, ExtendedEditRoleDTO>();
            _displayReviewZones = new List<ExtendedEditRoleDTO>();
            ListExtendedEditRoleDTO edits = new ListExtendedEditRoleDTO();
            edits.ReviewId = ReviewId;
            edits.DocumentId = _documentId;
            edits.IncludeSubjectDto = true;
            edits.NotIncludeCompletedEdit = true;
            ExtendedEditRoleDTO[] arrEdits = BsManager.Edits().ListExtendedEditRoles(_loginContext, edits);
            foreach (ExtendedEditRoleDTO currentExtendedRoleDTO in arrEdits) {
                if ((!_fileFormat.SupportsDocumentMap || _fileFormatAdapter.DecideWhetherToDisplayEdit(this, currentExtendedRoleDTO.StartParagraphId)) && currentExtendedRoleDTO.SubjectId == _loginContext.SubjectId && !String.IsNullOrEmpty(currentExtendedRoleDTO.ReviewZoneRole))
                    _displayReviewZones.Add(currentExtendedRoleDTO);

                // The range is resolved from the zone's start and end paragraphs rather than from
                // an edit DTO.
                string[] existingPara = BsManager.Edits().GetExistingRange(_loginContext, _documentId, currentExtendedRoleDTO.StartParagraphId, currentExtendedRoleDTO.EndParagraphId);
                if (existingPara != null) {
                    for (int x = 0; x < existingPara.Length; x++) {
                        // Plain assignment means overlapping zones resolve to the last one listed.
                        _reviewzoneParaIds[existingPara[x]] = currentExtendedRoleDTO;
                        if (currentExtendedRoleDTO.SubjectId == _loginContext.SubjectId) {
                            _currentSubjectReviewzoneParaIds[existingPara[x]] = currentExtendedRoleDTO;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazy load with a double check under the controller lock. RefreshEditList nulls the list
        /// to force a rebuild.
        /// </summary>
        public ArrayList GetEditList() {
            if (_displayEdits == null) {
                lock (this) {
                    if (_displayEdits == null) {
                        LoadEditList();
                    }
                }
            }
            return _displayEdits;
        }

        /// <summary>
        /// DocumentId's setter and RefreshOwnerReviewZoneList call this right after clearing the
        /// list, so it reloads at once.
        /// </summary>
        public IList<ExtendedEditRoleDTO> GetOwnerReviewZoneList() {
            if (_displayReviewZones == null) {
                lock (this) {
                    if (_displayReviewZones == null) {
                        LoadReviewZoneList();
                    }
                }
            }
            return _displayReviewZones;
        }

        public NavigationTarget NavigateByEdit(string paraId, bool forward) {
            bool noMore = false;
            ArrayList edits = GetEditList();

            // find the current edit
            int currentIndex = -1;
            for (int i = 0; i < edits.Count; i++) {
                string restructuredParaId = RestructParagraphId(((EditDTO)edits[i]).StartParagraphId);
                // An edit matches when paraId contains its version-stripped start paragraph as a
                // substring. For example, paraId "15.V2" matches an edit starting at "15.V1". A
                // null paraId matches nothing.
                if (paraId != null && paraId.Contains(restructuredParaId)) {
                    currentIndex = i;
                    break;
                }
            }

            int newIndex;
            if (currentIndex == -1) {
                if (edits.Count == 0) {
                    newIndex = -1;
                    noMore = true;
                }
                else {
                    newIndex = 0;
                }
            }
            else {
                if (forward) {
                    for (int i = currentIndex; ; ) {
                        i++;
                        if (!(i < edits.Count)) {
                            newIndex = edits.Count - 1;
                            noMore = true;
                            break;
                        }

                        string restructuredParaId = RestructParagraphId(((EditDTO)edits[i]).StartParagraphId);

                        // Forward skips the edits whose start is also contained in paraId.
                        // Reaching the end clamps to the last edit with noMore set.
                        if (!paraId.Contains(restructuredParaId)) {
                            newIndex = i;
                            break;
                        }
                    }
                }
                else {
                    if (currentIndex == 0) {
                        noMore = true;
                        newIndex = 0;
                    }
                    else {
                        newIndex = currentIndex - 1;
                    }
                }
            }

            NavigationTarget target = new NavigationTarget();
            if (newIndex == -1) {
                target.ParagraphId = "-1";
                target.EditId = null;
            }
            else {
                // The target always carries the edit id, whatever the navigation mode.
                EditDTO bookmark = (EditDTO)edits[newIndex];
                target.ParagraphId = bookmark.StartParagraphId;
                target.EditId = bookmark.ObjectId.ToString();
            }
            target.NoMoreEdits = noMore;
            return target;
        }

        /// <summary>
        /// Walks the current subject's own review zones with the same substring matching and
        /// stepping as NavigateByEdit.
        /// </summary>
        public NavigationTarget NavigateByReviewZone(string paraId, bool forward) {
            bool noMore = false;
            IList<ExtendedEditRoleDTO> reviewzones = GetOwnerReviewZoneList();

            // find the current review zone
            int currentIndex = -1;
            for (int i = 0; i < reviewzones.Count; i++) {
                string restructuredParaId = RestructParagraphId(reviewzones[i].StartParagraphId);
                if (paraId != null && paraId.Contains(restructuredParaId)) {
                    currentIndex = i;
                    break;
                }
            }

            int newIndex;
            if (currentIndex == -1) {
                if (reviewzones.Count == 0) {
                    newIndex = -1;
                    noMore = true;
                }
                else {
                    newIndex = 0;
                }
            } else {
                if (forward) {
                    for (int i = currentIndex;;) {
                        i++;
                        if (!(i < reviewzones.Count)) {
                            newIndex = reviewzones.Count - 1;
                            noMore = true;
                            break;
                        }

                        string restructuredParaId = RestructParagraphId(reviewzones[i].StartParagraphId);

                        if (!paraId.Contains(restructuredParaId)) {
                            newIndex = i;
                            break;
                        }
                    }
                }
                else {
                    if (currentIndex == 0) {
                        noMore = true;
                        newIndex = 0;
                    }
                    else {
                        newIndex = currentIndex - 1;
                    }
                }
            }

            NavigationTarget target = new NavigationTarget();
            if (newIndex == -1) {
                target.ParagraphId = "-1";
                target.EditId = null;
            }
            else {
                ExtendedEditRoleDTO reviewzone = reviewzones[newIndex];
                target.ParagraphId = reviewzone.StartParagraphId;
                // The zone's EditId goes into EditId, and the end flag uses NoMoreEdits, so
                // callers read zone targets the same way as edit targets.
                target.EditId = reviewzone.EditId.ToString();
            }
            target.NoMoreEdits = noMore;
            return target;
        }
        #endregion
        #region runtime properties

        /// <summary>
        /// Setting a different value normalises empty and "0" to null. Null leaves the layout view,
        /// and a real section enters layout. Any change invalidates the comment, bookmark, edit and
        /// feedback caches.
        /// </summary>
        public string SectionId {
            get {
                return _sectionId;
            }
            set {
                if (!Utils.StringsAreEqual(_sectionId, value, false)) {
                    _sectionId = value;

                    // For example, "0" or "" both become null. A layout view then drops to normal
                    // without going through ViewModeName's setter.
                    if (Utils.StringIsEmpty(_sectionId) || _sectionId.Equals("0")) {
                        _sectionId = null;
                    }
                    if (_sectionId == null) {
                        if (_viewModeName == VIEW_MODE_NAME_LAYOUT) {
                            _viewModeName = VIEW_MODE_NAME_NORMAL;
                        }
                    }
                    else {
                        // With an initial document part, the ViewModeName setter runs, and it may
                        // set SectionId again. Only the value comparison above stops this
                        // repeating when nothing changes.
                        if (_initialDocumentPart != null) ViewModeName = VIEW_MODE_NAME_LAYOUT; else {
                            if (_viewModeName == null) _viewModeName = VIEW_MODE_NAME_LAYOUT;
                        }
                    }

                    RefreshCommentList();
                    RefreshBookmarkList();
                    RefreshEditList();
                    RefreshFeedbackList();
                }
            }
        }

        public XmlDocument ColorMap { get; }

        public bool ShowCommentNumber { get; }

        /// <summary>
        /// Each call queries the back end again through CheckExistingEdit and stores the answer in
        /// _isEditInProgress.
        /// </summary>
        public virtual bool IsEditInProgress(string paraId) {
            _isEditInProgress = CheckExistingEdit(paraId);
            return _isEditInProgress;
        }

        public bool EditRevised { get; set; }

        public bool NeedHardRefreshPrompt {
            get {
                return _needHardRefreshPrompt;
            }
            set {
                _needHardRefreshPrompt = value;
            }
        }

        public bool ResetParagraphId { get; set; }

        public bool PDFUserDirectDownload { get; set; }

        /// <summary>
        /// Shares its field with InitialParagraphId. AllowComments, AllowReplies and
        /// AllowProposedChange read it as the paragraph being acted on.
        /// </summary>
        public string paragraphId {
            get {
                return _initialParagraphId;
            }
            set {
                _initialParagraphId = value;
            }
        }

        public Hashtable Items { get; }

        /// <summary>
        /// Users without the RT_PAGE_LAYOUT runtime permission always end up in normal view,
        /// whatever is assigned.
        /// </summary>
        public string ViewModeName {
            get {
                return _viewModeName;
            }
            set {
                if (!_loginContext.UserTypeRuntimePermission.RT_PAGE_LAYOUT) {
                    value = VIEW_MODE_NAME_NORMAL;
                }
                _viewModeName = value;
                if (_viewModeName == VIEW_MODE_NAME_LAYOUT) {
                    // Entering layout picks the map's first section when none is set, or null
                    // without a map.
                    if (SectionId == null) SectionId = _documentMap == null ? null : _documentMap.FirstSectionId;
                    // A PDF stays in layout only when reviewed as an image. Otherwise it reverts
                    // to normal with no section.
                    if (_fileFormat.FormatName == "PDF") {
                        if (AllowPdfAsImageReview)
                            SectionId = _documentMap == null ? null : _documentMap.FirstSectionId;
                        else {
                            _viewModeName = VIEW_MODE_NAME_NORMAL;
                            SectionId = null;
                        }
                    }
                }
                else {
                    SectionId = null;
                }
            }
        }

        /// <summary>
        /// Returns the format's view-mode entry whose name equals the current view mode, or null
        /// when the format does not list it.
        /// </summary>
        public FileFormatViewModeDTO CurrentViewMode() {
            for (int i = 1; i <= FileFormatDTO.ViewModes.Length; i++) {
                if (FileFormatDTO.ViewModes[i - 1].Name == _viewModeName) {
                    return FileFormatDTO.ViewModes[i - 1];
                }
            }
            return null;
        }

        #endregion

        #region navigation of documents
        public int DocumentId {
            get {
                return _documentId;
            }
            set {
                // Assigning the same id still reloads everything when the current PDF is reviewed
                // as an image. After a switch, a navigation mode the new document cannot support
                // falls back to the user's default.
                if (_documentId != value || AllowPdfAsImageReview) {
                    _documentId = value;

                    LoadDocumentDto();
                    RefreshDocumentMap();
                    RefreshCommentList();
                    RefreshBookmarkList();
                    RefreshEditList();
                    RefreshFeedbackList();
                    RefreshReviewZoneList();
                    GetOwnerReviewZoneList();

                    if (!NavigationModeIsAllowed(_navigateMode)) {
                        ResetNavigationToDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Returns -1 when the current id is not in the list. NextDocument then moves to index 0,
        /// while PreviousDocument gets -2 and does nothing.
        /// </summary>
        int CurrentDocumentIndex {
            get {
                for (int i = 0; i < Documents.Length; i++) {
                    if (_documents[i].ObjectId == _documentId) {
                        return i;
                    }
                }
                return -1;
            }
        }

        public void NextDocument() {
            int newIndex = CurrentDocumentIndex + 1;
            if (newIndex < _documents.Length) {
                DocumentId = _documents[newIndex].ObjectId;
            }
        }

        /// <summary>
        /// Reads _documents directly, so it needs the document list already loaded and non-empty.
        /// </summary>
        public Boolean FirstDocument {
            get {
                return _documents[0].ObjectId == _documentId;
            }
        }

        public Boolean LastDocument {
            get {
                return _documents[_documents.Length - 1].ObjectId == _documentId;
            }
        }

        public void PreviousDocument() {
            int newIndex = CurrentDocumentIndex - 1;
            if (newIndex >= 0) {
                DocumentId = _documents[newIndex].ObjectId;
            }
        }

        #endregion

        public string InitialParagraphId {
            get {
                return _initialParagraphId;
            }
        }

        /// <summary>
        /// The setters cast to ArrayList, so callers must pass an ArrayList instance.
        /// </summary>
        public IList CommentParaIds {
            get {
                return _commentParaIds;
            }
            set {
                _commentParaIds = (ArrayList)value;
            }
        }

        public IList BookmarkParaIds {
            get {
                return _bookmarkParaIds;
            }
            set {
                _bookmarkParaIds = (ArrayList)value;
            }
        }

        public IList EditParaIds {
            get {
                return _editParaIds;
            }
            set {
                _editParaIds = (ArrayList)value;
            }
        }
        public IList DeletedParaIds {
            get {
                return _deletedParaIds;
            }
            set {
                _deletedParaIds = (ArrayList)value;
            }
        }

        public string InitialDocumentPart {
            get {
                return _initialDocumentPart;
            }
            set {
                _initialDocumentPart = value;
            }
        }

        public bool ShowCommentsWindow { get; }

        public DocumentMap DocumentMap {
            get {
                return _documentMap;
            }
        }

        public WordDocumentMap WordDocumentMap {
            get {
                return _wordDocumentMap;
            }
        }

        #region model access
        public FileFormatDTO FileFormatDTO {
            get {
                return _fileFormat;
            }
        }

        public WebFileFormatAdapter FileFormatAdapter {
            get {
                return _fileFormatAdapter;
            }
        }

        public DocumentDTO DocumentDTO {
            get {
                return _documentDto;
            }
        }

        public ReviewDocumentDTO ReviewDocumentDTO {
            get {
                return _reviewDocumentDto;
            }
        }

        public virtual ReviewDTO ReviewDTO {
            get {
                return _reviewDto;
            }
        }

        public int ReviewId {
            get {
                return _reviewDto.ObjectId;
            }
        }

        public int ParticipantId {
            get {
                return _participantDto.ObjectId;
            }
        }

        public int SubjectId {
            get {
                return _loginContext.SubjectId;
            }
        }

        public int LinkedReviewId { get; }

        /// <summary>
        /// Returns 0 for a document that has no entry in the comparison map.
        /// </summary>
        public int LinkedDocumentId {
            get => _comparisonDocuments.ContainsKey(_documentId) ? _comparisonDocuments[_documentId] : 0;
        }

        /// <summary>
        /// Both array properties load the document list on first access. After RefreshDocumentList
        /// they reload it.
        /// </summary>
        public DocumentDTO[] Documents {
            get {
                LoadDocumentList();
                return _documents;
            }
        }

        public ReviewDocumentDTO[] ReviewDocuments {
            get {
                LoadDocumentList();
                return _reviewDocuments;
            }
        }

        /// <summary>
        /// Lazily loaded under a lock. ForceRefreshReviewZoneEnabled nulls the list so the next
        /// read fetches it again.
        /// </summary>
        public List<ParticipantDTO> Participants {
            get {
                LoadParticipantList();
                return _participants;
            }
        }

        /// <summary>
        /// Feedback documents ("FB") report no contributors and get a fresh empty list. Other
        /// documents share the list built in the constructor.
        /// </summary>
        public List<ParticipantDTO> Contributors {
            get {
                if (_documentDto.DocumentType == "FB") {
                    return new List<ParticipantDTO>();
                }
                else
                    return _contributors;
            }
        }
        #endregion

        /// <summary>
        /// Order matters: the participant list is dropped first, so CheckForReviewZoneEnable and
        /// GetSubjectDefaultReviewZoneRole both read fresh participant data.
        /// </summary>
        public void ForceRefreshReviewZoneEnabled() {
            _participants = null;
            RefreshReviewZoneList();
            _defaultReviewZoneRole = null;
            _reviewZoneEnabled = CheckForReviewZoneEnable();
            _defaultReviewZoneRole = GetSubjectDefaultReviewZoneRole();
        }

        /// <summary>
        /// Review zones are off for multiphase review flows, for feedback documents and for formats
        /// without collaborative editing. Otherwise they are on as soon as any participant has a
        /// non-blank review-zone role.
        /// </summary>
        public bool CheckForReviewZoneEnable() {
            var reviewFlow = BsManager.ReviewFlows().GetReviewFlow(ReviewDTO.ReviewFlow);
            if (reviewFlow.IsMultiphase)
                return false;

            if( DocumentDTO.DocumentType != "FB") {
                if (FileFormatDTO.SupportsCollaborativeEditing) {
                    foreach (ParticipantDTO currentParticipant in Participants) {
                        if (currentParticipant != null && currentParticipant.ReviewZoneRole != null) {
                            if (currentParticipant.ReviewZoneRole.Trim() != "") {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the text before the first ".V". For example, "7.V10.V2" becomes "7", while an id
        /// without ".V" is returned unchanged.
        /// </summary>
        public string RestructParagraphId(string paraId) {
            string restructuredParaId;
            if (paraId.Contains(".V")) {
                string[] toParse = System.Text.RegularExpressions.Regex.Split(paraId, ".V");
                if (toParse.Length != 0) {
                    restructuredParaId = toParse[0];
                } else {
                    restructuredParaId = paraId;
                }
            }
            else {
                restructuredParaId = paraId;
            }
            return restructuredParaId;
        }

        /// <summary>
        /// Needs a collaborative-editing format and a document that is not reference-only. On top
        /// of that, there must be at least one contributor, or review zones must be enabled.
        /// </summary>
        public virtual bool EditingEnabled {
            get {
                // comment3 - do not show editzone/reviewzone if review does not have a von-author reviewers
                return (_contributors.Count > 0 || CheckForReviewZoneEnable())&& _fileFormat.SupportsCollaborativeEditing && !ReferenceOnly;
            }
        }

        /// <summary>
        /// Bookmarks need the "AllowBookmark" review configuration and are never offered for PDFs
        /// or feedback documents.
        /// </summary>
        public virtual bool BookmarkEnabled {
            get {
                bool configControlled = BsManager.Configs().IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "AllowBookmark");
                bool isPdfDoc = _fileFormat.FormatName == "PDF";
                if (configControlled && !isPdfDoc && _documentDto.DocumentType != "FB")
                    return true;
                else
                    return false;
            }
        }

        public bool CommentAttachmentEnabled {
            get => BsManager.Reviews().AllowCommentAttachment(_loginContext, ReviewId, _appMgr.IsTabletModeAllowed(_loginContext), AllowComments);
        }

        /// <summary>
        /// The offline-mode and reference-only checks come before the configuration calls, so those
        /// calls are skipped whenever notifications cannot be sent anyway.
        /// </summary>
        public virtual bool ParagraphLevelNotification {
            get {
                //tfs 78770 - review participant maintenance should be allowed even while user is offline
                //however, notification needs to be disabled while user is offline because mail server is not accessible while user is offline

                if (ReferenceOnly) {
                    return false;
                }

                // comment 22 -  website cannot send email when in offline mode
                else if (BsManager.ServerInfo().IsInOfflineMode()) {
                    return false;
                }
                else {
                    
                    bool canSendEmail = BsManager.Configs().CanSendEmailsForReview(_loginContext, ReviewId);
                    bool configControlled = BsManager.Configs().IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "ParagraphLevelNotification");
                    // Even online, notifications require email to be allowed for the review, the
                    // "ParagraphLevelNotification" configuration, reviewer rights and a
                    // non-feedback document.
                    if (canSendEmail && configControlled && IsReviewer && !ReferenceOnly && _documentDto.DocumentType != "FB")
                        return true;
                    else
                        return false;
                }
            }
        }

        /// <summary>
        /// Checks run in order and the first failing rule wins. An author may still propose changes
        /// in a completed review ("C"), but nobody may in a terminated one ("T").
        /// </summary>
        public bool AllowProposedChange {
            get {
                if (ReferenceOnly) {
                    return false;
                }
                else {
                    ConfigDTO proposedChangeConfig = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "AllowProposedChange");
                    if (!proposedChangeConfig.IsIntParam1True) {
                        // "Propose a change" is disallowed
                        return false;
                    }
                    else if (_participantDto.ObjectId == 0) {
                        // Temporary participants cannot "Propose changes"
                        return false;
                    }
                    else if ((string)_session["CommentReadOnly_" + ReviewId] == "true") {
                        // User set review participant to comment read only in Subject Home
                        return false;
                    }
                    else if (!HasPermission("CHANGE")) {
                        // participants must have rights to "Propose a change"
                        return false;
                    }
                    else if (ReviewDTO.Status.Equals("C") && !IsAuthor) {
                        // participants cannot add proposed changes to completed review
                        return false;
                    }
                    else if (ReviewDTO.Status.Equals("T")) {
                        // participants cannot add proposed changes to terminated review
                        return false;
                    }

                    // comment 13 - check for reviewzone properties
                    if (_reviewZoneEnabled) {
                        // When the current paragraph lies in one of the subject's own zones, that
                        // zone's role must grant CHANGE. Elsewhere, the participant's default zone
                        // role decides. An empty role does not block the change.
                        if (paragraphId != null && paragraphId != "-1" && _reviewzoneParaIds.ContainsKey(paragraphId) && _currentSubjectReviewzoneParaIds.ContainsKey(paragraphId)) {
                            string reviewZoneRole = _currentSubjectReviewzoneParaIds[paragraphId].ReviewZoneRole;

                            if (!string.IsNullOrEmpty(reviewZoneRole) && !BsManager.Authorization().HasRequiredPermission(null, "ReviewZone", reviewZoneRole, "CHANGE")) {
                                return false;
                            }
                        }
                        else {
                            if (!string.IsNullOrEmpty(_participantDto.ReviewZoneRole) && !BsManager.Authorization().HasRequiredPermission(null, "ReviewZone", _participantDto.ReviewZoneRole, "CHANGE")) {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Calls the Documents service on every read. It is true for a PDF with a map when tablet
        /// mode is allowed, or when the subject's "AllowPdfReview" configuration is "image" or
        /// "default".
        /// </summary>
        public bool AllowPdfAsImageReview {
            get {
                bool isPdfDocWithMap = BsManager.Documents().isPdfDocumentWithMap(_loginContext, FileFormatDTO.FormatName, _documentId, 0);
                if (isPdfDocWithMap) {
                    if (_appMgr.IsTabletModeAllowed(_loginContext))
                        return true;
                    else {
                        ConfigDTO configDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "AllowPdfReview");
                        if (configDto != null && (configDto.StringParam1 == "image" || configDto.StringParam1 == "default")) {
                            return true;
                        }
                        else {
                            return false;
                        }
                    }
                }
                else {
                    return false;
                }


            }

        }

        /// <summary>
        /// Tablet mode never uses the plugin. Otherwise the plugin is used when the format asks for
        /// one, unless the PDF is being reviewed as an image.
        /// </summary>
        public bool UsesViewerPlugin {
            get {
                if (_appMgr.IsTabletModeAllowed(_loginContext))
                    return false;
                else
                    return !AllowPdfAsImageReview && _appMgr.FileFormatList.GetFormat(DocumentDTO.FormatName).BrowserPlugin;
            }
        }

        public string Mode {
            get {
                if (ReferenceMode) {
                    return "reference";
                }
                else {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Reference mode is fixed at construction: any non-zero reference document id turns it on,
        /// and LoadDocumentList narrows the list to that document.
        /// </summary>
        public bool ReferenceMode {
            get {
                return _referenceDocumentId != 0;
            }
        }

        #region rights for current session
        public bool IsReviewOwner {
            get {
                return _reviewDto.OwnerId == _loginContext.SubjectId;
            }
        }

        /// <summary>
        /// The role-level checks below ask the authorization service on every read, using the
        /// participant's role rather than the rights captured in the constructor.
        /// </summary>
        public bool IsAuthor {
            get {
                return HasPermission("AUTHOR");
            }
        }

        public bool IsContributor {
            get {
                return HasPermission("CONTRIBUTE");
            }
        }

        /// <summary>
        /// A super contributor is a non-owner whose role carries both CONTRIBUTE and
        /// DEFINEEDITZONE.
        /// </summary>
        public bool IsSuperContributor {
            get {
                return HasPermission("CONTRIBUTE") && HasPermission("DEFINEEDITZONE") && !IsReviewOwner;
            }
        }

        public bool AllowDefineEditzone {
            get {
                return HasPermission("DEFINEEDITZONE");
            }
        }

        /// <summary>
        /// Has the participant right to modify this document in some way (comment, change, answer a query, etc)
        /// </summary>
        public virtual bool IsReviewer {
            get {
                return _hasCommentRight || _hasProposeChangeRight || _hasReplyRight;              
            }
        }

        /// <summary>
        /// Is the author, but not a reviewer, can only close the review
        /// </summary>
        public virtual bool IsCloseOnly {
            // For example, an author whose comment, change and reply rights were all turned off by
            // the sub-review rule in the constructor is close-only.
            get => IsAuthor && !_hasCommentRight && !_hasProposeChangeRight && !_hasReplyRight ;
        }

        public virtual bool IsReviewZoneEnabled {
            get {
                return _reviewZoneEnabled;
            }
        }

        /// <summary>
        /// Role-level check through the authorization service for the given flag. The _has*Right
        /// fields, by contrast, hold participant rights computed once.
        /// </summary>
        bool HasPermission(string flag) {
            return BsManager.Authorization().HasRequiredPermission(_loginContext, "Review", _participantDto.Role, flag);
        }

        /// <summary>
        /// Reads the current review-document entry, so it reflects whichever document DocumentId
        /// last selected.
        /// </summary>
        public virtual bool ReferenceOnly {
            get {
                return ReviewDocumentDTO.ReferenceOnly;
            }
        }
        #endregion

        public bool IsSubReview {
            get {
                return _reviewDto.SubReviewParentId != 0;
            }
        }

        public bool IsClonedDocument {
            get {
                return ReviewDocumentDTO.IsClone;
            }
        }

        /// <summary>
        /// Recomputed on every read, so a value assigned through the setter only lasts until the
        /// next read. Later checks overwrite earlier ones, and the first check falls back to the
        /// same message as the reviewer check.
        /// </summary>
        public string DisallowCommentsReason {
            get {
                _disallowCommentsReason = string.Empty;
                // For example, with review zones enabled the inner condition is false, so this
                // message is set before the chain below runs. It stays unless a later branch
                // replaces it.
                if (!(!_reviewZoneEnabled && AllowComments && AllowProposedChange) || !AllowReplies) {
                    _disallowCommentsReason = Resources.Code.CustomResource8;
                }

                // Only the first matching branch of this chain applies. In a completed review, an
                // author keeps whatever the first check set.
                if (!AllowStandardReviewFeatures) {
                    _disallowCommentsReason = Resources.Code.CustomResource5;
                }
                else if (_participantDto.ObjectId == 0) {
                    _disallowCommentsReason = Resources.Code.CustomResource4;
                }
                else if (ReferenceOnly) {
                    _disallowCommentsReason = Resources.Code.CustomResource6;
                }
                else if ((string)_session["CommentReadOnly_" + ReviewId] == "true") {
                    _disallowCommentsReason = Resources.Code.CustomResource7;
                }
                else if (!IsReviewer) {
                    _disallowCommentsReason = Resources.Code.CustomResource8;
                }
                else if (ReviewDTO.Status.Equals("C")) {
                    if (!IsAuthor) {
                        _disallowCommentsReason = Resources.Code.CustomResource9;
                    }
                }
                else if (ReviewDTO.Status.Equals("T")) {
                    _disallowCommentsReason = Resources.Code.CustomResource10;
                }
                else if (_commentLocation != "popup" && _inlineEditingMode == "True") {
                    _disallowCommentsReason = Resources.Code.CustomResource16;
                }

                return _disallowCommentsReason;
            }
            set {
                _disallowCommentsReason = value;
            }
        }

        /// <summary>
        /// Standard review features are off for multiphase flows, and for child reviews
        /// (ParentReviewId &gt; 0) that have not started according to IsReviewStarted.
        /// </summary>
        public virtual bool AllowStandardReviewFeatures {
            get {
                bool isMultiphase = BsManager.ReviewFlows().GetReviewFlow(ReviewDTO.ReviewFlow).IsMultiphase;
                bool isChild = ReviewDTO.ParentReviewId > 0;
                if (isMultiphase) {
                    return false;
                }
                else if (isChild && !IsReviewStarted(ReviewDTO.Status)) {
                    return false;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// Evaluated on each read and calls the back end for the sub-review count and
        /// configuration. The paragraph-level review-zone checks use the current paragraphId.
        /// </summary>
        public virtual bool AllowComments {
            get {
                if (ReferenceOnly)
                    return false;

                int subReviewCount = BsManager.Participants().GetParticipantsSubReviewCountByReviewId(_loginContext, _loginContext.SubjectId, ReviewId, true);
                bool subReviewOwnerCommentReadOnly = BsManager.Configs().IsPermittedByConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "SubReviewOwnerReadOnlyInMasterReview");
                // Under the sub-review rule, a subject with sub-reviews may comment only as review
                // owner. An owner returns true without the remaining checks in the else branch.
                if (subReviewOwnerCommentReadOnly && subReviewCount != 0) {
                    // Change 100835, if subject is the owner of the review regardless its sub review count in a master review, then he can add comments
                    if (_loginContext.SubjectId != ReviewDTO.OwnerId)
                        return false;
                }
                else {                    
                    if (_participantDto.ObjectId == 0) {
                        // Temporary participants cannot review
                        return false;
                    }

                    if ((string)_session["CommentReadOnly_" + ReviewId] == "true") {
                        // User set review participant to comment read only in Subject Home
                        return false;
                    }

                    if(!_hasCommentRight) {
                        return false;
                    }

                    if (ReviewDTO.Status.Equals("C") && !IsAuthor) {
                        // participants cannot add comments to completed review
                        return false;
                    }

                    if (ReviewDTO.Status.Equals("T")) {
                        // participants cannot add comments to terminated review
                        return false;
                    }

                    // comment 13 - check for reviewzone properties
                    if (_reviewZoneEnabled) {
                        if (paragraphId != null && paragraphId != "-1" && _reviewzoneParaIds.ContainsKey(paragraphId) && _currentSubjectReviewzoneParaIds.ContainsKey(paragraphId)) {
                            string reviewZoneRole = _currentSubjectReviewzoneParaIds[paragraphId].ReviewZoneRole;
                            if (!string.IsNullOrEmpty(reviewZoneRole) && !BsManager.Authorization().HasRequiredPermission(null, "ReviewZone", reviewZoneRole, "COMMENT"))
                                return false;
                        }
                        else {
                            // A document comment ("-1") outside any zone needs COMMENT on the
                            // participant's review role. A normal paragraph needs it on the
                            // participant's default zone role, when one is set.
                            if (paragraphId != null && paragraphId == "-1" && !BsManager.Authorization().HasRequiredPermission(null, "Review", _participantDto.Role, "COMMENT"))
                                return false;

                            if (paragraphId != null && paragraphId != "-1" && !string.IsNullOrEmpty(_participantDto.ReviewZoneRole) && !BsManager.Authorization().HasRequiredPermission(null, "ReviewZone", _participantDto.ReviewZoneRole, "COMMENT"))
                                return false;
                        }

                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Same ordered rules as AllowComments, but against the REPLY right, and without the
        /// sub-review owner rule.
        /// </summary>
        public bool AllowReplies {
            get {
                if (ReferenceOnly)
                    return false;

                if (_participantDto.ObjectId == 0) {
                    // Temporary participants cannot review
                    return false;
                }

                if ((string)_session["CommentReadOnly_" + ReviewId] == "true") {
                    // User set review participant to comment read only in Subject Home
                    return false;
                }

                if (!_hasReplyRight) {
                    return false;
                }

                if (ReviewDTO.Status.Equals("C") && !IsAuthor) {
                    // participants cannot add comments to completed review
                    return false;
                }

                if (ReviewDTO.Status.Equals("T")) {
                    // participants cannot add comments to terminated review
                    return false;
                }

                // comment 13 - check for reviewzone properties
                if (_reviewZoneEnabled) {
                    if (paragraphId != null && paragraphId != "-1" && _reviewzoneParaIds.ContainsKey(paragraphId) && _currentSubjectReviewzoneParaIds.ContainsKey(paragraphId)) {
                        string reviewZoneRole = _currentSubjectReviewzoneParaIds[paragraphId].ReviewZoneRole;
                        if (!string.IsNullOrEmpty(reviewZoneRole) && !BsManager.Authorization().HasRequiredPermission(null, "ReviewZone", reviewZoneRole, "REPLY"))
                            return false;
                    }
                    else {
                        if (paragraphId != null && paragraphId == "-1" && !BsManager.Authorization().HasRequiredPermission(null, "Review", _participantDto.Role, "REPLY"))
                            return false;

                        if (paragraphId != null && paragraphId != "-1" && !string.IsNullOrEmpty(_participantDto.ReviewZoneRole) && !BsManager.Authorization().HasRequiredPermission(null, "ReviewZone", _participantDto.ReviewZoneRole, "REPLY"))
                            return false;
                    }

                }
                return true;
            }
        }

        /// <summary>
        /// A completed review still allows edits to holders of the author right, unlike review
        /// zones, which a completed review always blocks. Sub-reviews and reference-only documents
        /// allow neither.
        /// </summary>
        public bool AllowEdits {
            get {
                if (!EditingEnabled)
                    return false;

                if (ReviewDTO.Status.Equals("T") || (ReviewDTO.Status.Equals(
                        "C") && !HasAuthorRight) || ReferenceOnly || IsSubReview)
                    return false;

                return true;
            }
        }

        public bool AllowReviewZones {
            get {
                if (!EditingEnabled)
                    return false;

                if (ReviewDTO.Status.Equals("T") || ReviewDTO.Status.Equals(
                        "C") || ReferenceOnly || IsSubReview)
                    return false;

                return true;
            }
        }

        public NavMode NavigateMode {
            get {
                return _navigateMode;
            }
            set {
                _navigateMode = value;
            }
        }

        public virtual TabMode CurrentTabMode {
            get {
                return _currentTabMode;
            }
            set {
                _currentTabMode = value;
            }
        }

        public ZoneMode CurrentZoneMode { get; set; }

        public bool MarkEndMode {
            get {
                return _markEndMode;
            }
            set {
                _markEndMode = value;
            }
        }

        public string CurrentNBSPReplacementEntity {
            get {
                return _currentNBSPReplacementEntity;
            }
            set {
                _currentNBSPReplacementEntity = value;
            }
        }

        public EditZoneDetails CurrentEditObject {
            get {
                return _currentEditObject;
            }
            set {
                _currentEditObject = value;
            }
        }

        public ModeAcceptCloseAll CurrentAcceptCloseAllMode {get;set;}

        /// <summary>
        /// Selecting CUSTOM refreshes the list even when the mode is unchanged, so a newly saved
        /// custom selection is applied. Other modes refresh only on a real change.
        /// </summary>
        public CommentMode CommentSelectMode {
            get {
                return _commentMode;
            }
            set {
                if (_commentMode != value || _commentMode == CommentMode.CUSTOM) {
                    _commentMode = value;
                    RefreshCommentList();
                }
            }
        }

        public string TrackedChangeMode {
            get {
                return _trackedChangeMode;
            }
            set {
                _trackedChangeMode = value;
            }
        }

        public int AutoRefresh {
            get {
                return _autoRefresh;
            }
        }

        public string ExitMode {
            get {
                return _exitMode;
            }
        }

        public string QuickAccept {
            get {
                return _quickAccept;
            }
            set {
                _quickAccept = value;
            }
        }

        public bool HighlightParagraph {
            get {
                return _highlightParagraph;
            }
            set {
                _highlightParagraph = value;
            }
        }

        public string InlineEditing {
            get {
                return _inlineEditing;
            }
            set {
                _inlineEditing = value;
            }
        }

        public string InlineEditingMode {
            get {
                return _inlineEditingMode;
            }
            set {
                _inlineEditingMode = value;
            }
        }

        /// <summary>
        /// Tablet mode always reports "popup", whatever location is stored.
        /// </summary>
        public string CommentLocation {
            get {
                if (_appMgr.IsTabletModeAllowed(_loginContext)) {
                    return "popup";
                }
                else {
                    return _commentLocation;
                }
            }
            set {
                _commentLocation = value;
            }
        }

        /// <summary>
        /// Reads IntParam1 of the subject's "CommentWindowSize" configuration on each call.
        /// </summary>
        public int GetCommentWindowSize() {
            var commentWindowSizeConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, _loginContext.SubjectId, "CommentWindowSize");
            return commentWindowSizeConfigDto.IntParam1;
        }

        public string DefaultView {
            get {
                return _defaultView;
            }
            set {
                _defaultView = value;
            }
        }

        public string DefautNavigation {
            get {
                return _defaultNavigation;
            }
            set {
                _defaultNavigation = value;
            }
        }

        /// <summary>
        /// Computed lazily when null, for example after ForceRefreshReviewZoneEnabled cleared it.
        /// </summary>
        public string DefaultReviewZoneRole {
            get {
                if (_defaultReviewZoneRole == null)
                    _defaultReviewZoneRole = GetSubjectDefaultReviewZoneRole();
                return _defaultReviewZoneRole;
            }
        }

        public int ModificationCount {
            get {
                return _modificationCount;
            }
            set {
                _modificationCount = value;
            }
        }

        public string ExitStatus {
            get {
                return _exitStatus;
            }
            set {
                _exitStatus = value;
            }
        }

        public string Vid {
            get {
                return _vid;
            }
        }

        public DateTime LastUpdate { get; set; }

        public ConfigDTO QuickAcceptConfiguration {
            get {
                return _quickAcceptConfiguration;
            }
        }

        public int ParagraphTextHeight { get; set; }

        #region diagnostics
        /// <summary>
        /// Multi-line diagnostic dump. It reads _documentDto and _documents directly, so it needs a
        /// fully constructed controller with a loaded document.
        /// </summary>
        public override string ToString() {
            StringBuilder sb = new StringBuilder();
            sb.Append("ReviewController: ").Append(_vid).Append("(");
            sb.Append("\r\n  ReviewId = ").Append(_reviewDto.ObjectId);
            sb.Append("\r\n  Review Name = ").Append(_reviewDto.Title);
            sb.Append("\r\n  Participant Id = ").Append(_participantDto.ObjectId);
            sb.Append("\r\n  Participant Role = ").Append(_participantDto.Role);
            sb.Append("\r\n  Section = ").Append(_sectionId);
            sb.Append("\r\n  DocumentId = ").Append(_documentId);
            sb.Append("\r\n  Document Name = ").Append(_documentDto.Title);
            sb.Append("\r\n  Document Format = ").Append(_documentDto.FormatName);
            sb.Append("\r\n  Num Documents = ").Append(_documents.Length);
            sb.Append("\r\n  View Mode = ").Append(_viewModeName);
            sb.Append("\r\n  NavigateMode = ").Append(_navigateMode);
            sb.Append("\r\n  CommentMode = ").Append(_commentMode);
            sb.Append("\r\n  TrackedChangeMode = ").Append(_trackedChangeMode);
            sb.Append("\r\n  ExitMode = ").Append(_exitMode);
            sb.Append("\r\n  Quick Accept = ").Append(_quickAccept);
            sb.Append(")");
            return sb.ToString();
        }
        #endregion

        public string ParticipantStatus { get; set; }

        /// <summary>
        /// The lock holder is the first contributor role with CheckOut set. For example, when
        /// subject 5 holds it, only 5 gets true; with no holder, any contributor on the edit does.
        /// EditRoleDTOs must have been filled by LoadEditList.
        /// </summary>
        public bool HasEditzoneLockPermission(EditDTO edit, int subjectId) {
            EditRoleDTO lockHolder = edit.EditRoleDTOs.FirstOrDefault(r => r.IsContributor && r.CheckOut);

            if (lockHolder != null && lockHolder.SubjectId == subjectId) {
                return true;
            }
            else if (lockHolder == null) {
                return edit.EditRoleDTOs.Any(r => r.IsContributor && r.SubjectId == subjectId);
            }
            else return false;
        }

        public Dictionary<string, EditDTO> EditZoneParaIds {
            get {
                return _editzoneParaIds;
            }
            set {
                _editzoneParaIds = value;
            }
        }
        public Dictionary<string, ExtendedEditRoleDTO> ReviewZoneParaIds {
            get {
                return _reviewzoneParaIds;
            }
            set {
                _reviewzoneParaIds = value;
            }
        }
        public Dictionary<string, ExtendedEditRoleDTO> CurrentSubjectReviewZoneParaIds {
            get {
                return _currentSubjectReviewzoneParaIds;
            }
            set {
                _currentSubjectReviewzoneParaIds = value;
            }
        }

        public bool HasContributorRight {
            get;
            set;
        }

        public bool HasAuthorRight {
            get;
            set;
        }

        public bool HasCommentRight {
            get {
                return _hasCommentRight;
            }
            set {
                _hasCommentRight = value;
            }
        }

        public bool HasProposeChangeRight {
            get {
                return _hasProposeChangeRight;
            }
            set {
                _hasProposeChangeRight = value;
            }
        }

        public bool ShowPageBorders {
            get {
                return _showPageBorders;
            }
            set {
                _showPageBorders = value;
            }
        }

        public bool ShowMandatoryCategorization {
            get { 
                return _showMandatoryCategorization; 
            }
            set {
                _showMandatoryCategorization = value;
            }
        }

        /// <summary>
        /// The review never changes for a controller, so this returns true on the first call and
        /// false afterwards. For example, review 42 gives true on the first call and false on the
        /// second.
        /// </summary>
        public bool ShowEvaluationMessage() {
            if (_previousEvalReviewIdShown != _reviewDto.ObjectId) {
                _hasShownEvalMessage = true;
                _previousEvalReviewIdShown = _reviewDto.ObjectId;
                return true;
            }
            else {
                if (_hasShownEvalMessage == false) {
                    _previousEvalReviewIdShown = _reviewDto.ObjectId;
                    _hasShownEvalMessage = true;
                    return true;
                }
                else {
                    return false;
                }
            }
        }

        /// <summary>
        /// Edit navigation needs collaborative editing and at least one contributor, review-zone
        /// navigation needs enabled zones, and bookmarks need both the feature and the
        /// GL_USE_BOOKMARK runtime permission. Every other mode is always allowed.
        /// </summary>
        public bool NavigationModeIsAllowed(NavMode navigationMode) {
            switch (navigationMode) {
                case NavMode.EDITS:
                    if (!_fileFormat.SupportsCollaborativeEditing || _contributors.Count <= 0)
                        return false;
                    break;
                case NavMode.REVIEWZONES:
                    if (!CheckForReviewZoneEnable())
                        return false;
                    break;
                case NavMode.BOOKMARKS:
                    if (!BookmarkEnabled || !_loginContext.UserTypeRuntimePermission.GL_USE_BOOKMARK)
                        return false;
                    break;
            }

            return true;
        }

        /// <summary>
        /// A blank status, or "N", "H" or "S", counts as not started. Any other status counts as
        /// started.
        /// </summary>
        public bool IsReviewStarted(string reviewStatus) {
            return !string.IsNullOrWhiteSpace(reviewStatus) && reviewStatus != "N"
                && reviewStatus != "H"
                && reviewStatus != "S";
        }

        /// <summary>
        /// Maps the "comment", "bookmark" and "edit" preferences to matching navigation and tab
        /// modes. Anything else, including "contents", navigates by contents on the comments tab.
        /// </summary>
        void ResetNavigationToDefault() {
            if (_defaultNavigation == "comment") {
                _navigateMode = NavMode.COMMENTS;
                _currentTabMode = TabMode.COMMENTS;
            }
            else if (_defaultNavigation == "bookmark") {
                _navigateMode = NavMode.BOOKMARKS;
                _currentTabMode = TabMode.BOOKMARKS;
            }
            else if (_defaultNavigation == "edit") {
                _navigateMode = NavMode.EDITS;
                _currentTabMode = TabMode.EDITS;
            }
            else {
                _navigateMode = NavMode.CONTENTS;
                _currentTabMode = TabMode.COMMENTS;
            }
        }

        #region Runtime Config Settings
        /// <summary>
        /// Reads the subject's preferences and applies them. The view mode is set directly first
        /// and then through ViewModeName, so the permission and format rules in the setters still
        /// apply.
        /// </summary>
        public void LoadUserPreference() {
            int subjectId = _loginContext.SubjectId;

            _autoRefresh = BsManager.Configs().GetAutoRefreshRate(_loginContext);
            _quickAcceptConfiguration = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "QuickAccept");
            _quickAccept = _quickAcceptConfiguration.StringParam1;
            ConfigDTO highlightConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "HighlightParagraph");
            _highlightParagraph = (highlightConfigDto != null && highlightConfigDto.IsIntParam1True);

            // A missing configuration gives "ToolbarOff". Any stored value other than
            // "InlineEditing" forces the inline-editing mode to "False"; the value "InlineEditing"
            // leaves the mode as it was.
            ConfigDTO inlineEditingConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "InlineEditing");
            if (inlineEditingConfigDto != null) {
                _inlineEditing = inlineEditingConfigDto.StringParam1;
                if (_inlineEditing != "InlineEditing") {
                    _inlineEditingMode = "False";
                }
            }
            else {
                _inlineEditing = "ToolbarOff";
            }

            ConfigDTO commentLocationConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "CommentLocation");
            if (commentLocationConfigDto != null)
                _commentLocation = commentLocationConfigDto.StringParam1;
            else
                _commentLocation = "popup";

            // The popup comment location always turns inline editing mode off, overriding the
            // value set above.
            if (_commentLocation == "popup")
                _inlineEditingMode = "False";


            ConfigDTO defaultNavigationConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "ReviewDefaultNavigation");
            if (defaultNavigationConfigDto != null && !string.IsNullOrEmpty(defaultNavigationConfigDto.StringParam1)) {
                _defaultNavigation = defaultNavigationConfigDto.StringParam1;
            }
            else {
                _defaultNavigation = "contents";
            }
            ResetNavigationToDefault();


            // "accept" maps to "A" and "none" to null; any other value maps to "O". Users without
            // the RT_TRACK_CHANGES runtime permission always get "O".
            ConfigDTO trackedChangeConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "DefaultTrack");
            string mode = trackedChangeConfigDto.StringParam1;
            if (mode == "accept") {
                _trackedChangeMode = "A";
            }
            else if (mode == "none") {
                _trackedChangeMode = null;
            }
            else {
                _trackedChangeMode = "O";
            }

            if (!_loginContext.UserTypeRuntimePermission.RT_TRACK_CHANGES) {
                _trackedChangeMode = "O";
            }



            // The stored default view is written straight into the field, bypassing the setter,
            // until the checks below decide whether to run ViewModeName.
            ConfigDTO defaultViewConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "DefaultView");
            if (defaultViewConfigDto != null) {
                _defaultView = defaultViewConfigDto.StringParam1;
                _viewModeName = _defaultView;
            }
            else {
                _defaultView = VIEW_MODE_NAME_NORMAL;
                _viewModeName = _defaultView;
            }

            // A layout default is applied through the setter only when the current format lists a
            // layout view mode. Otherwise the raw field value stays in place.
            if (_defaultView == VIEW_MODE_NAME_LAYOUT) {
                bool viewModeIsValid = false;
                foreach (FileFormatViewModeDTO viewMode in _fileFormat.ViewModes) {
                    if (viewMode.Name == _defaultView) {
                        viewModeIsValid = true;
                        break;
                    }
                }

                if (viewModeIsValid) {
                    ViewModeName = _defaultView;
                }
            }
            else {
                // A normal view with no initial document part clears the section field directly,
                // without triggering the cache refreshes in SectionId's setter.
                if (_viewModeName == null)
                    ViewModeName = _defaultView;
                else if (_viewModeName.Equals(VIEW_MODE_NAME_NORMAL) && _initialDocumentPart == null) _sectionId = null;
            }

            // Users without the page-layout permission are forced back to normal. The setter
            // clears the section, and the field assignment repeats the normal value.
            if (!_loginContext.UserTypeRuntimePermission.RT_PAGE_LAYOUT) {
                ViewModeName = VIEW_MODE_NAME_NORMAL;
                _viewModeName = VIEW_MODE_NAME_NORMAL;
            }


            _showPageBorders = false;
            ConfigDTO showPageConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.SUBJECT, subjectId, "ShowPageBorders");
            // Page borders default to shown when the subject has no "ShowPageBorders"
            // configuration.
            if (showPageConfigDto == null || showPageConfigDto.IsIntParam1True) {
                _showPageBorders = true;
            }

            _showMandatoryCategorization = false;
            ConfigDTO showCategorizationConfigDto = BsManager.Configs().GetConfiguration(_loginContext, ObjectType.REVIEW, ReviewId, "MandatoryCategorization");
            if (showCategorizationConfigDto != null){
                _showMandatoryCategorization = showCategorizationConfigDto.IsIntParam1True;
            }
        }
        #endregion

        #region Resource Cleanup
        static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Exceptions from the callback handler are logged and swallowed, so the leave event is
        /// still raised and the session items are still disposed.
        /// </summary>
        public void Dispose() {
            if (_appMgr.CallBackHandler != null) {
                try {
                    _appMgr.CallBackHandler.LeaveReview(_loginContext, this, _exitStatus);
                }
                catch (Exception ex) {
                    Log.Error(ex);
                }
            }

            _appMgr.RaiseEvent(new LeaveReviewEventArgs() {
                ReviewController = this,
                ExitStatus = _exitStatus,
                LoginContext = _loginContext
            });

            // Only items that implement ISessionDisposable are disposed; any other value in Items
            // is skipped.
            foreach (object item in Items.Values) {
                ISessionDisposable disposable = item as ISessionDisposable;
                if (disposable == null) {
                    continue;
                }
                disposable.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Result of a navigation request. ParagraphId "-1" means nothing was found, and the NoMore
        /// flags mark the first or last entry in the direction of travel.
        /// </summary>
        public class NavigationTarget {
            public string CommentId;
            public string ParagraphId;
            public string BookmarkId;
            public string EditId;
            public bool NoMoreComments;
            public bool NoMoreBookmarks;
            public bool NoMoreEdits;
        }

        public enum ModeAcceptCloseAll { ACCEPTALL, CLOSEALL }
        public enum CommentMode { ALL, OPEN, CUSTOM }
        /// <summary>
        /// NavMode drives which list the Navigate methods step through. TabMode selects the side
        /// panel, and ResetNavigationToDefault keeps the two consistent.
        /// </summary>
        public enum NavMode { CONTENTS, COMMENTS, BOOKMARKS, EDITS, REVIEWZONES, FEEDBACKS };
        public enum TabMode { COMMENTS, BOOKMARKS, EDITS, REVIEWZONES, NOTIFY, FEEDBACKS };
        public enum ZoneMode { EDITZONES, REVIEWZONES }
    }
}
