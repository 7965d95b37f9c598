/*
 * Provides the server-side steps of a review wizard for documents from an external Vault source:
 * paging through participants who may be chosen, uploading external or local documents into a
 * review, and adjusting participant roles. Each instance is bound to one login context, and every
 * server call goes through the shared BSInterface manager with that context. Participant search
 * builds a filtered, optionally reversed list of distribution entries and then cuts one page from
 * it into a ParticipantSet. Document upload fetches content, fills a DocumentDTO, saves it, and
 * only then calls the auto-link step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.DistLists;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.ServerInfo;
using Selnomex.Tara.Common;
using Selnomex.Tara.Shared;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    public class VaultReviewWizard
    {

        public static Dictionary<searchPartViewFilter, string> searchPartViews = new Dictionary<searchPartViewFilter, string>();

        public static Dictionary<searchPartSortBy, string> searchPartSortBys = new Dictionary<searchPartSortBy, string>();

        /// <summary>
        /// One row of the participant picker. The constructor sets id, name, email and the three
        /// flags; role, summary, comments and status are getter-only auto-properties it never
        /// assigns, so they stay null on objects built here.
        /// </summary>
        public class Participant
        {
            private int _Id;
            private string _Name = null;
            private string _Email = null;
            private bool _Selectable;
            private bool _Removable;
            private bool _VaultUser;

            public Participant(
                    int id,
                    string name,
                    string email,
                    bool selectable,
                    bool removable,
                    bool vaultuser)
            {
                _Id = id;
                _Name = name;
                _Email = email;
                _Selectable = selectable;
                _Removable = removable;
                _VaultUser = vaultuser;
            }


            public int Id
            {
                get { return _Id; }
            }

            public string name
            {
                get { return _Name; }
            }

            public string email
            {
                get { return _Email; }
            }

            public string role
            {
                get;
            }

            public string summary
            {
                get;
            }

            public string comments
            {
                get;
            }

            public string status
            {
                get;
            }

            /// <summary>
            /// Set to true by RetrieveSelectableParticipants only when the subject is neither the
            /// review owner nor already a participant.
            /// </summary>
            public bool selectable
            {
                get { return _Selectable; }
                set { _Selectable = value; }
            }

            /// <summary>
            /// Set to true by RetrieveSelectableParticipants only when the subject already takes
            /// part in the review and is not its owner.
            /// </summary>
            public bool removable
            {
                get { return _Removable; }
                set { _Removable = value; }
            }

            public bool vaultuser
            {
                get { return _VaultUser; }
            }

        };

        /// <summary>
        /// One page of participant search results, plus the query that produced it.
        /// rowoffsetinresult is the index of the first row, rows is the count on this page, and
        /// totalrows is the count after all filtering; participantlist starts empty and is filled
        /// by the caller.
        /// </summary>
        public class ParticipantSet
        {
            private string _Find;
            private int _Limit;
            private int _RowOffsetInResult;
            private int _Rows;
            private int _TotalRows;
            private searchPartViewFilter _SearchView;
            private bool _IncludeVeevaUsers;

            private List<Participant> _ParticipantList =
                    new List<Participant>();

            public ParticipantSet(
                    string find,
                    int limit,
                    int rowoffsetinresult,
                    int rows,
                    int totalrows,
                    searchPartViewFilter view,
                    bool includeveevausers)
            {
                _Find = find;
                _Limit = limit;
                _RowOffsetInResult = rowoffsetinresult;
                _Rows = rows;
                _TotalRows = totalrows;
                _SearchView = view;
                _IncludeVeevaUsers = includeveevausers;
            }

            public string find
            {
                get { return _Find; }
            }

            public int limit
            {
                get { return _Limit; }
            }

            public int rowoffsetinresult
            {
                get { return _RowOffsetInResult; }
            }

            public int rows
            {
                get { return _Rows; }
            }

            public int totalrows
            {
                get { return _TotalRows; }
            }

            public List<Participant> participantlist
            {
                get { return _ParticipantList; }
                set { _ParticipantList = value; }
            }

            public searchPartViewFilter searchview
            {
                get { return _SearchView; }
            }

            public bool includeveevausers
            {
                get { return _IncludeVeevaUsers; }
            }
        }

        public enum searchPartViewFilter
        {
            FindUsers,
            Everyone
        }

        public enum searchPartSortBy
        {
            NameAtoZ,
            NameZtoA
        }

        protected BSInterface.BSInterface _bsMgr;
        protected LoginContext _loginContext;

        private VaultContext _vaultCtx;
        private string _extSource;
        private int _reviewOwner;
        /// <summary>
        /// Logger named after the declaring class, shared by all instances.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The external session is cast directly, so a non-null session of another type throws
        /// InvalidCastException here. The review owner is taken from the logged-in subject.
        /// </summary>
        public VaultReviewWizard(BSInterface.BSInterface bsManager, LoginContext loginContext, string extSource)
        {
            log.Debug($"Getting Vault review wizard for {extSource}");
            _bsMgr = bsManager;
            _loginContext = loginContext;
            _vaultCtx = (VaultContext)loginContext.ExternalSession;
            _extSource = extSource;
            _reviewOwner = loginContext.SubjectId;
        }

        /// <summary>
        /// Builds one page of selectable participants. It lists distribution entries, drops those
        /// without permission for the role, optionally drops Vault users, orders them, then flags
        /// each row on the page by owner and participant status. Any exception yields null instead
        /// of a set, so callers must check for null.
        /// </summary>
        public ParticipantSet RetrieveSelectableParticipants(searchPartViewFilter viewfilter, string searchtext, searchPartSortBy sortby, int offset, int limit, int reviewId, string participantRole, bool includeVeevaUsers)
        {
            List<Participant> listParticipants = new List<Participant>();
            List<DistEntryDTO> deDTOs;
            int offsetIndex = 0;
            int totalCount = 0;


            try
            {

                WorkgroupDTO allUserWorkgroupDto = VeevaVaultUtils.GetAllUsersWorkgroup(_bsMgr, _loginContext);

                // FindUsers searches the all-users workgroup with the search text plus a wildcard;
                // any other view lists the Everyone distribution list in that workgroup, and the
                // search text is then used only as a label in the result.
                if (viewfilter == searchPartViewFilter.FindUsers)
                    deDTOs = new List<DistEntryDTO>(_bsMgr.ListDistEntries(_loginContext, VeevaVaultUtils.AddWildcard(searchtext), allUserWorkgroupDto.ObjectId));
                else
                {
                    deDTOs = new List<DistEntryDTO>(_bsMgr.ListDistEntries(_loginContext, DistLists.DISTLIST_ID_EVERYONE, allUserWorkgroupDto.ObjectId, false));
                }

                VaultValidReviewRoles roles = new VaultValidReviewRoles(_bsMgr, _loginContext, allUserWorkgroupDto.ObjectId);
                // The permission check runs for every entry before paging, so totalCount reflects
                // only entries allowed for this role on this review.
                deDTOs.RemoveAll(de => !(roles.HasPermissionOnCurrentWorkgroup(de.SubjectId, participantRole, reviewId)));
                if (!includeVeevaUsers)
                {
                    // IsVaultUser is called per entry here and again per row on the page.
                    deDTOs.RemoveAll(de => VeevaVaultUtils.IsVaultUser(this._bsMgr, this._loginContext, de.SubjectId));
                }

                // Z-to-A is made by reversing the list, so A-to-Z order is whatever order
                // ListDistEntries returns; no sort is done in this method.
                if (sortby == searchPartSortBy.NameZtoA)
                {
                    deDTOs.Reverse();
                }

                // Counted after both filters and the reversal, so paging works on the final list.
                totalCount = deDTOs.Count;

                // Page size is the smaller of limit and the rows left after offset. With 25
                // entries, offset 20 and limit 10 it is 5, covering indexes 20 to 24; with offset
                // 0 it is 10. If offset is beyond the total, the value is negative and the loop
                // below does not run.
                offsetIndex = totalCount - offset < limit ? totalCount - offset : limit;

                ParticipantSet pSet = new ParticipantSet(
                        searchtext,
                        limit,
                        offset,
                        offsetIndex,
                        totalCount,
                        viewfilter,
                        includeVeevaUsers);
                // page to display
                for (int i = offset; i < offset + offsetIndex; i++)
                {
                    // Computed for each shown row only, not for the entries filtered out earlier.
                    bool vaultuser = VeevaVaultUtils.IsVaultUser(this._bsMgr, this._loginContext, deDTOs[i].SubjectId);
                    //can modify user role
                    bool modifyUserRole = VeevaVaultUtils.IsReviewParticipantAlready(this._bsMgr, this._loginContext, reviewId, deDTOs[i].SubjectId);
                    // The owner gets false for both selectable and removable. Other subjects get
                    // exactly one of the two, decided by whether they already take part in the
                    // review.
                    bool isReviewOwner = VeevaVaultUtils.IsReviewOwner(this._bsMgr, this._loginContext, reviewId, deDTOs[i].SubjectId);
                    pSet.participantlist.Add(new Participant(
                            deDTOs[i].SubjectId,
                            deDTOs[i].SubjectDTO.FullName,
                            deDTOs[i].SubjectDTO.MailAddress,
                            (!isReviewOwner) && (!modifyUserRole),
                            (!isReviewOwner) && modifyUserRole,
                            vaultuser)
                    );
                }
                return pSet;
            }
            catch (Exception)
            {
                // Swallows every failure, including ones from the server calls and list indexing,
                // and reports it only as null.
                return null;
            }
        }

        // Convert string to enum in case we need to get the view from the Session or elsewhere
        public static searchPartViewFilter searchPartViewFilterFromString(string viewName)
        {
            // Matching is exact and case-sensitive; null or any unknown name falls back to
            // FindUsers.
            switch (viewName)
            {
                case "FindUsers":
                    return searchPartViewFilter.FindUsers;
                case "Everyone":
                    return searchPartViewFilter.Everyone;
                default:
                    return searchPartViewFilter.FindUsers;
            }
        }

        // Convert string to enum in case we need to get the sort by from the Session or elsewhere
        public static searchPartSortBy searchPartSortByFilterFromString(string sortBy)
        {
            // Matching is exact and case-sensitive; null or any unknown name falls back to
            // NameAtoZ.
            switch (sortBy)
            {
                case "NameAtoZ":
                    return searchPartSortBy.NameAtoZ;
                case "NameZtoA":
                    return searchPartSortBy.NameZtoA;
                default:
                    return searchPartSortBy.NameAtoZ;
            }
        }

        /// <summary>
        /// The extSource parameter, not the one given to the constructor, selects where the content
        /// comes from. The document is uploaded first, and the auto-link call runs only if the
        /// upload did not throw.
        /// </summary>
        public void UploadExternalDocument(string extRef, string extSource, int reviewId, bool isReference)
        {
            log.Debug($"Starting UploadExternalDocument: extRef={extRef}; extSource={extSource}; reviewId={reviewId}");
            FileContentDTO contentDTO;
            DocumentDTO dto = GetDocumentDTOforExternalDoc(extSource, extRef, reviewId, out contentDTO);
            // The fetched bytes are wrapped in a stream only so the shared upload path can read
            // them back into a byte array.
            UploadSingleDocument(dto, new MemoryStream(contentDTO.Data), reviewId, isReference);
            // Runs only after a successful upload; a TaraUserException from SaveDocument is
            // logged by the inner upload and passed on to the caller.
            RemoveAutoLink(reviewId);
            log.Debug("Finishing UploadExternalDocument");
        }

        private DocumentDTO GetDocumentDTOforExternalDoc(string extSource, string extRef, int reviewId, out FileContentDTO fcdto)
        {
            // The content is fetched once here and handed back through the out parameter, so the
            // caller uploads the same bytes without a second GetContent call.
            var dto = new DocumentDTO();

            fcdto = _bsMgr.GetContent(_loginContext, extSource, extRef);
            dto.FileName = fcdto.FileName;
            dto.ContentType = fcdto.ContentType;
            // ExtRef is copied from the returned content rather than the request, and
            // UploadSingleDocument uses it to decide between the external and local paths.
            dto.ExtRef = fcdto.ExtRef;
            dto.ExtSource = extSource;
            dto.ReviewId = reviewId;
            dto.Title = VeevaVaultUtils.GetFileContentDTOTitle(fcdto);
            return dto;
        }

        /// <summary>
        /// With a null reviewDto, review, workgroup and folder are left untouched; the reference
        /// flag, the "RD" type and the TOC level are always set.
        /// </summary>
        public void SetCommonFields(DocumentDTO documentDto, ReviewDocumentDTO reviewDocumentDto, ReviewDTO reviewDto)
        {
            if (reviewDto != null)
            {
                documentDto.ReviewId = reviewDto.ObjectId;
                documentDto.WorkgroupId = reviewDto.WorkgroupId;
                documentDto.FolderId = Folders.NO_FOLDER;
            }
            // UploadSingleDocument overwrites this with its isReference argument right after
            // calling this method.
            reviewDocumentDto.ReferenceOnly = false;
            documentDto.DocumentType = "RD";
            documentDto.TocLevel = Documents.TOC_LEVEL_NONE;
        }

        /// <summary>
        /// Sets AdvancedSetting to "X" only when the workgroup configuration permits advanced Word
        /// preparation and the lower-cased file extension is among the server's MS Word formats;
        /// otherwise it sets null. reviewDto must not be null, since its WorkgroupId is read.
        /// </summary>
        public void SetAdvancePreparation(DocumentDTO documentDto, ReviewDTO reviewDto)
        {
            var useAdvancedWordPrep = _bsMgr.IsPermittedByConfiguration(_loginContext, BSInterface.Configs.ObjectType.WORKGROUP, reviewDto.WorkgroupId, "UseAdvancedWordPrep");
            var extension = Path.GetExtension(documentDto.FileName)?.ToLowerInvariant();
            var serverFileFormats = _bsMgr.ListFileFormats();
            var msWordFileFormats = new FileFormatList(serverFileFormats);
            documentDto.AdvancedSetting =
                (useAdvancedWordPrep && msWordFileFormats.MsWordSupportedFormats.SelectMany(f => f.FileExtensions).Contains(extension))
                ? "X"
                : null;
        }

        /// <summary>
        /// Documents without an external reference get the review, workgroup and type fields from
        /// the review; external ones keep what GetDocumentDTOforExternalDoc set and only get the
        /// full TOC level.
        /// </summary>
        public void UploadSingleDocument(DocumentDTO dto, Stream fileData, int reviewId, bool isReference)
        {
            var rdto = new ReviewDocumentDTO();
            var reviewDto = _bsMgr.GetReview(_loginContext, reviewId);
            if (string.IsNullOrEmpty(dto.ExtRef))
            {
                SetCommonFields(dto, rdto, reviewDto);
            }
            else
            {
                dto.TocLevel = Documents.TOC_LEVEL_ALL;
            }
            SetAdvancePreparation(dto, reviewDto);
            // Set after SetCommonFields so the caller's choice replaces the false that method
            // writes.
            rdto.ReferenceOnly = isReference;
            UploadSingleDocument(dto, fileData, rdto);
        }

        /// <summary>
        /// Reads the whole stream into memory before the save, so the stream is consumed by the
        /// time SaveDocument runs.
        /// </summary>
        private void UploadSingleDocument(DocumentDTO dto, Stream fileData,
                                         ReviewDocumentDTO reviewDocumentDTO)
        {
            var contDto =
                new FileContentDTO
                {
                    Data = FileUtils.StreamToByteArray(fileData),
                    FileName = dto.FileName
                };
            try
            {
                // Only TaraUserException is caught and logged at debug level, then rethrown so the
                // caller is told of that failure. Other exceptions propagate.
                _bsMgr.SaveDocument(_loginContext, dto, reviewDocumentDTO, new FileContentDTO[] { contDto });
            }
            catch (TaraUserException tex)
            {
                log.Debug($"Upload failed for file {dto.FileName}", tex);
                throw;
            }
        }

        /// <summary>
        /// Calls SaveAutoLink with 0 for the review; it is reached only after an upload succeeds.
        /// </summary>
        private void RemoveAutoLink(int reviewId)
        {
            _bsMgr.SaveAutoLink(_loginContext, reviewId, 0);
        }

        /// <summary>
        /// If any participant holds a contributor role, the current subject's own participant
        /// record is switched to Owner-Contributor. The loop breaks on the first match, so at most
        /// one save happens. With no contributor, or no participant record for the current subject,
        /// nothing changes.
        /// </summary>
        public void GiveOwnerContributor(int reviewId)
        {
            log.Debug($"Starting GiveOwnerContributor for _reviewId {reviewId}");

            ParticipantDTO[] _matchingPart = _bsMgr.ListParticipants(_loginContext, reviewId, false);

            foreach (var part in _matchingPart)
            {
                // first, we check if the review has a 'Contributor', 'Author-Contributor' or 'Super-Contributor'
                if (part.Role == "Contributor" ||
                    part.Role == "Author-Contributor" ||
                    part.Role == "Super-Contributor")
                {
                    //then we get the Auto-Added Owner, identified by the current subject id
                    ParticipantDTO member = _bsMgr.GetParticipant(_loginContext, reviewId, _loginContext.SubjectId, false);
                    //we make this one Owner-Contributor
                    if (member != null)
                    {
                        member.Role = "Owner-Contributor";
                        _bsMgr.SaveParticipant(this._loginContext, member);
                        log.Debug(
                            $"Subject: {this._loginContext.SubjectId} made \'Owner-Contributor\' for review: {reviewId}");
                    }
                    break;
                }
            }
            log.Debug("Finishing GiveOwnerContributor");
        }

        /// <summary>
        /// Saves a new participant with ManagerDelegator off. It always returns true, and failures
        /// from SaveParticipant reach the caller as exceptions.
        /// </summary>
        public bool AddParticipant(int subjectId, string role, int reviewId, ReviewDTO reviewDto, WorkgroupDTO wgDto)
        {

            ParticipantDTO new_participant = new ParticipantDTO();
            new_participant.SubjectId = subjectId;
            new_participant.Role = role;
            new_participant.ManagerDelegator = false;
            new_participant.ReviewId = reviewId;

            _bsMgr.SaveParticipant(_loginContext, new_participant);

            return true;
        }

        /// <summary>
        /// Returns true as soon as any participant has a ReviewZoneRole that is not empty after
        /// trimming; whitespace-only roles do not count. With no such participant it returns false.
        /// </summary>
        private static bool CheckForReviewZoneEnable(LoginContext _loginContext, BSInterface.BSInterface _bsMgr, int ReviewId)
        {
            bool ReturnValue = false;
            List<ParticipantDTO> participants = new List<ParticipantDTO>(_bsMgr.ListParticipants(_loginContext, ReviewId, true));
            if (participants != null)
            {
                foreach (var participant in participants)
                {
                    if ((participant != null) &&
                        (participant.ReviewZoneRole != null))
                    {
                        if (participant.ReviewZoneRole.Trim() != "")
                        {
                            return true;
                        }
                    }
                }
            }
            return ReturnValue;
        }
    }
}
