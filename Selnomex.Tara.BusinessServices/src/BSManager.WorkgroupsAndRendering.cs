/*
 * Acts as the service-facing front for subjects, logins, workgroups, rendering and reports,
 * delegation and distribution lists, forwarding each call to a manager or generator field held by
 * this class (_userMgr, _authenticationMgr, _workgroupMgr, _renderMgr,
 * _reconReportAsWordGenerator, _reconReportGenerator, _reviewMgr, _delegationMgr, _distListMgr,
 * _archiveManager). Nearly every method calls ValidateLoginContext first and only then hands its
 * arguments to the manager, so the context check always runs before any manager work. The
 * exceptions are TrustedLogin, which yields a login context, and
 * ValidateSmartEditRangeForOfflineReview, which takes no context at all. Document-content lookups
 * in the rendering section pass a third true argument to ValidateLoginContext, while the other
 * methods pass two. Several overloads only fill in fixed flags or defaults before reaching one
 * shared manager method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.Cache;

namespace Selnomex.Tara.BusinessServices
{

    /// <summary>
    /// BsManager class implements all the interfaces of Business Service modules
    /// including Authentication, Document, WorkGroup.
    /// ServiceIntf layer dynamically look up an interface instance of the API's
    /// to call to call Business Service. This allow us to maintain one instance
    /// of backward compatible API (Webi Service Api and TaraWsIntf for now),
    /// and have multiple Business Service implementation. This allow us to have
    /// an offline version of tara for partner to easily integrate with Tara.
    /// </summary>
    public partial class BSManager : BSInterface.BSInterface,

        //User Management
        BSInterface.Authentication.Methods,
        BSInterface.ServerInfo.Methods,
        BSInterface.StatusCodes.Methods,
        BSInterface.Subjects.Methods,
        BSInterface.Workgroups.Methods,

        //Authorisation
        BSInterface.Authorization.Methods,

        //Review Management
        BSInterface.Reviews.Methods,
        BSInterface.Documents.Methods,
        BSInterface.Participants.Methods,
        BSInterface.Delegate.Methods,
        BSInterface.DistLists.Methods,
        BSInterface.Feedback.Methods,
        BSInterface.Comments.Methods,
        BSInterface.Folders.Methods,

        //System Service
        BSInterface.TrustedClients.Methods,
        BSInterface.EmailQueues.Methods,
        BSInterface.SystemSettings.Methods,
        BSInterface.UserTypes.Methods,
        BSInterface.Subscription.Methods,
        BSInterface.SystemConnector.Methods,
        BSInterface.Reports.Methods,
        BSInterface.CommentsHistory.Methods,
        BSInterface.CommentsLike.Methods,
        BSInterface.Edits.Methods,
        BSInterface.EditVersions.Methods,
        BSInterface.Bookmarks.Methods,
        BSInterface.Cultures.Methods,
        BSInterface.BSResources.Methods,
        BSInterface.Events.Events,
        BSInterface.Archive.Methods,
        BSInterface.Configs.Methods,
        BSInterface.ReviewTypes.Methods,
        BSInterface.ControlSets.Methods,
        BSInterface.LicenseFiles.Methods,
        BSInterface.ReviewFlows.Methods,
        BSInterface.OpenSpaces.Methods,
        BSInterface.LogFileManagement.Methods,
        BSInterface.ReviewMetrics.Methods,
        BSInterface.Paragraphs.Methods,
        IBusinessServiceRuntime
    {

        /// <summary>
        /// Get SubjectDTO matching subjectExtSource instance with the given
        /// parameters.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <param name="extRef"> External reference of the subject to obtain
        ///                       Subject DTO. For WFAD, this is the login
        ///                       username.</param>
        /// <param name="extSource"> External source of the subject to obtain
        ///                          Subject DTO. For WFAD, this is the domain
        ///                          name please refer to the implementation
        ///                          WFADAdapter.</param>
        /// <returns></returns>
        public SubjectDTO GetSubjectExtSourceByExtRef(LoginContext loginContext, string extRef, string extSource)
        {
            // The lookup takes two steps: first find the external-source record for the pair
            // (extRef, extSource), then load the subject that record points at.
            ValidateLoginContext(loginContext, true);

            // This lookup gets null in place of a login context, while the later GetSubject call
            // gets the caller's loginContext.
            BusinessObjects.SubjectExtSource subjectExtSource =
                _userMgr.GetSubjectExtSourceByExtRef(null, extRef, extSource);

            // When no external-source record matches, the method returns null and never calls
            // GetSubject.
            if (subjectExtSource == null)
            {
                return null;
            }
            // Passing true asks for the subject's external sources to be filled in. The plain
            // GetSubject(loginContext, subjectId) overload passes false.
            return _userMgr.GetSubject(loginContext,
                                                     subjectExtSource.SubjectId,
                                                     true);
        }


        public SubjectDTO[] ListSubjectExtSourceByExtRef(
            LoginContext loginContext,
            string[] extRefs,
            string extSource)
        {
            ValidateLoginContext(loginContext, true);

            // ToArray copies the manager's sequence into an array, so the caller gets a fixed
            // snapshot rather than a lazy sequence.
            return _userMgr.ListSubjectByExtRef(extRefs, extSource).ToArray();
        }

        public virtual SubjectDTO GetSubject(LoginContext loginContext, int subjectId)
        {
            ValidateLoginContext(loginContext, true);

            // This overload is the same as the three-argument one with populateSubjectExtSources
            // fixed to false.
            return _userMgr.GetSubject(loginContext, subjectId, false);
        }


        public virtual SubjectDTO GetSubject(LoginContext loginContext, int subjectId, bool populateSubjectExtSources)
        {
            ValidateLoginContext(loginContext, true);

            // The caller chooses whether external sources are populated; the flag reaches _userMgr
            // unchanged.
            return _userMgr.GetSubject(loginContext, subjectId, populateSubjectExtSources);
        }

        public virtual IEnumerable<SubjectDTO> ListSubjectsByIds(
            LoginContext loginContext,
            params int[] ids)
        {
            ValidateLoginContext(loginContext, true);

            // ids is a params array, so a call with no ids passes an empty array. The result is
            // returned as the manager gives it, with no copy at this layer.
            return _userMgr.ListSubjectsByIds(ids);
        }

        public IEnumerable<SubjectDTO> ListSubjectsByExtSource(
            LoginContext loginContext, string extSource, string email, string userName, string fullName, string externalId)
        {
            ValidateLoginContext(loginContext, true);

            // All five filter strings go to the manager unchanged; any rule about null or empty
            // filters lives there.
            return _userMgr.ListSubjectsByExtSource(loginContext, extSource, email, userName, fullName, externalId);
        }

        public LoginContext LoginAs(LoginContext loginContext, int subjectid)
        {
            // The caller's own context must pass validation before the authentication manager is
            // asked for a context for subjectid.
            ValidateLoginContext(loginContext, true);

            return _authenticationMgr.LoginAs(loginContext, subjectid);
        }

        public LoginContext TrustedLogin(string extSource, string username,
            string emailAddress, string userArg1, string userArg2, AbstractExternalSessionData externalSession)
        {
            // No ValidateLoginContext call here, because this method produces a login context from
            // external identity data instead of consuming one.
            return _authenticationMgr.TrustedLogin(extSource, username, emailAddress, userArg1, userArg2, externalSession);
        }

        public LoginContext DuplicateLoginContext(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);

            // Only an existing, validated context can be duplicated.
            return _authenticationMgr.DuplicateLoginContext(loginContext);
        }

        //Workgroup Service
        public bool SubjectInWorkgroup(LoginContext loginContext, SubjectDTO subjectDto, int workgroupId)
        {
            // subjectDto must not be null, because the next call reads its ObjectId and a null
            // reference would throw there.
            ValidateLoginContext(loginContext, true);

            // Only the subject's ObjectId is used, and the manager gets null instead of the login
            // context.
            return _workgroupMgr.SubjectInWorkgroup(
                null, subjectDto.ObjectId, workgroupId);
        }

        public WorkgroupDTO[] ListAllWorkgroups(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);

            // Unlike the next method, this one passes loginContext on to the manager.
            return _workgroupMgr.ListAllWorkgroups(loginContext);
        }

        public WorkgroupDTO[] ListWorkgroupsByParentWorkgroupID(LoginContext loginContext, int parentWorkgroupID)
        {
            ValidateLoginContext(loginContext, true);
            // The manager gets null instead of the login context, with only the parent id.
            return _workgroupMgr.ListWorkgroupsByParentWorkgroupID(null, parentWorkgroupID);
        }


        public WorkgroupDTO[] ListWorkgroupsForSubject(LoginContext loginContext, int subjectId,
            string workgroupPermission, bool includeMember)
        {
            ValidateLoginContext(loginContext, true);

            // Shortest overload: includeTaskgroup and returnsAllWorkgroupsForSysAdmin are both
            // fixed to true, and the trailing argument is null.
            return _workgroupMgr.ListWorkgroupsForSubject(
                null, loginContext, subjectId, workgroupPermission, includeMember, true, true, null);
        }


        public WorkgroupDTO[] ListWorkgroupsForSubject(
            LoginContext loginContext,
            int subjectId,
            string workgroupPermission,
            bool includeMember,
            bool includeTaskgroup)
        {
            ValidateLoginContext(loginContext, true);

            // Same as the shortest overload, except that includeTaskgroup comes from the caller;
            // returnsAllWorkgroupsForSysAdmin stays true.
            return _workgroupMgr.ListWorkgroupsForSubject(
                null, loginContext, subjectId, workgroupPermission, includeMember, includeTaskgroup, true, null);
        }

        public WorkgroupDTO[] ListWorkgroupsForSubject(
                    LoginContext loginContext,
                    int subjectId,
                    string workgroupPermission,
                    bool includeMember,
                    bool includeTaskgroup,
                    bool returnsAllWorkgroupsForSysAdmin)
        {
            ValidateLoginContext(loginContext, true);

            // All three ListWorkgroupsForSubject overloads reach this one manager method with a
            // leading null and a trailing null. This overload is the only one where the caller
            // controls all three flags.
            return _workgroupMgr.ListWorkgroupsForSubject(
                null,
                loginContext,
                subjectId,
                workgroupPermission,
                includeMember,
                includeTaskgroup,
                returnsAllWorkgroupsForSysAdmin,
                null);
        }

        /// <summary>
        /// List workgroups where subject have visibleTo permission.
        /// </summary>
        /// <param name="loginContext"></param>
        /// <returns></returns>
        public WorkgroupDTO[] ListWorkgroupsVisibleForSubject(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);

            // The manager derives the subject from loginContext itself, so no subject id is
            // passed.
            return _workgroupMgr.ListWorkgroupsVisibleForSubject(loginContext);
        }

        public string GetWorkgroupRoleForSubject(LoginContext loginContext, int subjectId, int workgroupid)
        {
            ValidateLoginContext(loginContext, true);

            // Only the two ids reach the manager; loginContext is used solely for validation here.
            return _workgroupMgr.GetWorkgroupRoleForSubject(subjectId, workgroupid);
        }

        public virtual WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId, bool showInactiveUsers)
        {
            ValidateLoginContext(loginContext, true);

            // This overload has no owner, permission or right filters; the next overload adds
            // them.
            return _workgroupMgr.ListWorkgroupMembers(loginContext, workgroupId, showInactiveUsers);
        }

        public WorkgroupMemberDTO[] ListWorkgroupMembers(LoginContext loginContext, int workgroupId, int ownerId, string permissionType, string requiredRight, bool showInactiveUsers)
        {
            ValidateLoginContext(loginContext, true);

            // ownerId, permissionType and requiredRight are forwarded unchanged to narrow the
            // member list.
            return _workgroupMgr.ListWorkgroupMembers(loginContext, workgroupId,
                ownerId, permissionType, requiredRight, showInactiveUsers);
        }

        public WorkgroupDTO[] SearchWorkgroupsForLicense(LoginContext loginContext, string searchString)
        {
            ValidateLoginContext(loginContext, true);

            // searchString is forwarded as given; matching rules belong to the manager.
            return _workgroupMgr.SearchWorkgroupsForLicense(loginContext, searchString);
        }

        public WorkgroupDTO[] SearchAllTaskgroups(LoginContext loginContext, string searchString)
        {
            ValidateLoginContext(loginContext, true);

            // Same pattern as the licence search, but over taskgroups.
            return _workgroupMgr.SearchAllTaskgroups(loginContext, searchString);
        }

        public WorkgroupMemberDTO GetWorkgroupMember(LoginContext loginContext, int workgroupMemberId)
        {
            ValidateLoginContext(loginContext, true);

            // Looks a member up by its own member id. The next overload looks one up by the pair
            // (subject, workgroup).
            return _workgroupMgr.GetWorkgroupMember(loginContext, workgroupMemberId);
        }

        public WorkgroupMemberDTO GetWorkgroupMember(
            LoginContext loginContext,
            int subjectid,
            int workgroupid)
        {
            ValidateLoginContext(loginContext, true);

            // This call goes through WorkgroupManager rather than the _workgroupMgr field that the
            // neighbouring methods use.
            return WorkgroupManager.GetWorkgroupMember(loginContext, subjectid, workgroupid);
        }

        public int SaveWorkgroup(LoginContext loginContext, WorkgroupDTO workgroup)
        {
            ValidateLoginContext(loginContext, true);

            // The manager's int result is returned unchanged to the caller.
            return _workgroupMgr.SaveWorkgroup(loginContext, workgroup);
        }

        public virtual WorkgroupDTO GetWorkgroup(LoginContext loginContext, int workgroupid)
        {
            ValidateLoginContext(loginContext, true);

            // Single workgroup by id; what happens for an unknown id is up to the manager.
            return _workgroupMgr.GetWorkgroup(loginContext, workgroupid);
        }

        public WorkgroupDTO[] GetWorkgroupAncestors(LoginContext loginContext, int workgroupid, bool includeRoot)
        {
            ValidateLoginContext(loginContext, true);

            // includeRoot is forwarded so the manager decides whether the root is part of the
            // returned chain.
            return _workgroupMgr.GetWorkgroupAncestors(loginContext, workgroupid, includeRoot);
        }

        public WorkgroupDTO[] GetWorkgroupDescendents(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // Returns the manager's descendants array as is.
            return _workgroupMgr.GetWorkgroupDescendents(loginContext, workgroupId);
        }


        public WorkgroupDTO GetWorkgroupByName(LoginContext loginContext, string workgroupName)
        {
            ValidateLoginContext(loginContext, true);

            // Lookup by name rather than id; the manager resolves it.
            return _workgroupMgr.GetWorkgroupByName(loginContext, workgroupName);
        }

        public WorkgroupDTO GetChildTaskgroupByName(LoginContext loginContext, int workgroupId, string workgroupName)
        {
            ValidateLoginContext(loginContext, true);

            // The name is looked up among the taskgroups under workgroupId.
            return _workgroupMgr.GetChildTaskgroupByName(loginContext, workgroupId, workgroupName);
        }

        public bool CheckIfWorkgroupCanBeDeleted(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // A read-only check that callers can run before DeleteWorkgroup.
            return _workgroupMgr.CheckIfWorkgroupCanBeDeleted(loginContext, workgroupId);
        }

        public List<SubjectDTO> GetListOfSubjectsByHomeWorkgroupId(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // ToList copies the manager's sequence into a new List for the caller.
            return _workgroupMgr.GetListOfSubjectsByHomeWorkgroupId(loginContext, workgroupId).ToList();
        }

        public List<SubjectDTO> GetListOfSubjectsBySystemRole(LoginContext loginContext, string systemRole)
        {
            ValidateLoginContext(loginContext, true);

            // Same copy-to-List pattern as above, filtering subjects by system role.
            return _workgroupMgr.GetListOfSubjectsBySystemRole(loginContext, systemRole).ToList();
        }

        public List<WorkgroupDTO> ListWorkgroupsForLicense(LoginContext loginContext, int licenseFileId)
        {
            ValidateLoginContext(loginContext, true);

            // Unlike its neighbours, the manager returns Workgroup business objects and gets null
            // instead of the login context.
            IList<Workgroup> workgroups = _workgroupMgr.ListWorkgroupsForLicense(null, licenseFileId);

            // The business objects are turned into WorkgroupDTOs before returning, so callers
            // never get the Workgroup types.
            return BusinessObjects.BusinessObjectManager.BusinessObjectsToDtos<WorkgroupDTO>(workgroups).ToList();
        }

        public void DeleteWorkgroup(LoginContext loginContext, int workgroupid, bool confirmedDelete)
        {
            ValidateLoginContext(loginContext, true);

            // confirmedDelete reaches the manager unchanged; how an unconfirmed delete is handled
            // is decided there.
            _workgroupMgr.DeleteWorkgroup(loginContext, workgroupid, confirmedDelete);
        }

        public int SaveWorkgroupMember(LoginContext loginContext, WorkgroupMemberDTO ddto)
        {
            ValidateLoginContext(loginContext, true);

            // The DTO is saved by the manager, and its int result is returned unchanged.
            return _workgroupMgr.SaveWorkgroupMember(loginContext, ddto);
        }


        public WorkgroupDTO[] RenderWorkgroupNames(LoginContext loginContext, WorkgroupDTO[] workgroups)
        {
            ValidateLoginContext(loginContext, true);

            // The caller's DTO array goes in, and the manager's array is what is returned.
            return _workgroupMgr.RenderWorkgroupNames(loginContext, workgroups);
        }

        public WorkgroupDTO[] GetWorkgroupPath(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // The id is forwarded unchanged.
            return _workgroupMgr.GetWorkgroupPath(loginContext, workgroupId);
        }

        public bool IsContainSubWorkgroup(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // Yes/no check forwarded to the manager.
            return _workgroupMgr.IsContainSubWorkgroup(loginContext, workgroupId);
        }

        public bool PerformArchiving(LoginContext loginContext, int reviewId)
        {
            ValidateLoginContext(loginContext, true);
            // Archiving is delegated to the archive manager, and its boolean result is returned.
            return _archiveManager.PerformArchiving(loginContext, reviewId);
        }

        public virtual void GetDocumentContents(LoginContext loginContext,
            DocMarkUpParamsDTO docMarkUpParamsDTO, Stream outputStream)
        {
            ValidateLoginContext(loginContext, true);

            // The rendered content is written into outputStream. The stream is supplied by the
            // caller and passed straight through.
            _renderMgr.GetDocumentContents(loginContext, docMarkUpParamsDTO, outputStream);
        }

        public void GetReconReportAsExcel(LoginContext loginContext, int reviewId, Stream stream)
        {
            ValidateLoginContext(loginContext, true);

            // The report for reviewId is written to the caller's stream.
            _renderMgr.GetReconReportAsExcel(loginContext, reviewId, stream);
        }

        public void GetShortReconReportAsWord(
            LoginContext loginContext,
            XmlNode commentSelection,
            int reviewId,
            bool supportRichText,
            DocMarkUpParamsDTO paramDto,
            Stream ss)
        {
            ValidateLoginContext(loginContext, true);

            // Word reports come from a separate generator rather than _renderMgr.
            // commentSelection, supportRichText and paramDto are forwarded unchanged.
            _reconReportAsWordGenerator.GetShortReconReportAsWord(loginContext, commentSelection,
                reviewId, supportRichText, paramDto, ss);
        }

        public void GetReconReportAsWord(
            LoginContext loginContext,
            XmlNode commentSelection,
            int reviewId,
            bool supportRichText,
            DocMarkUpParamsDTO paramDto,
            Stream outputStream)
        {
            ValidateLoginContext(loginContext, true);

            // Full Word report; same arguments as the short form.
            _reconReportAsWordGenerator.GetReconReportAsWord(loginContext, commentSelection, reviewId,
                                                             supportRichText, paramDto, outputStream);
        }

        public XmlElement GetTableOfContents(LoginContext loginContext, int documentId, int reviewId)
        {
            // From here the document-content lookups call ValidateLoginContext with a third true
            // argument, unlike the two-argument form used elsewhere.
            ValidateLoginContext(loginContext, true, true);

            return _renderMgr.GetTableOfContents(loginContext, documentId, reviewId);
        }

        public FileContentDTO GetImageFromDocument(LoginContext loginContext, int documentId, int modificationCount, string imageId,
               Stream outputStream)
        {
            ValidateLoginContext(loginContext, true, true);

            // The image is written to outputStream, and the manager's FileContentDTO is returned
            // alongside it.
            return _renderMgr.GetImageFromDocument(loginContext, documentId, modificationCount, imageId, outputStream);
        }

        public string GetParagraphText(LoginContext loginContext, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true, true);

            // Text lookups by paragraph id share this shape; only the manager method differs.
            return _renderMgr.GetParagraphText(loginContext, documentId, paragraphId);
        }

        public string GetHeaderText(LoginContext loginContext, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true, true);

            // Header variant of the paragraph-text lookup.
            return _renderMgr.GetHeaderText(loginContext, documentId, paragraphId);
        }

        public string GetTitleText(LoginContext loginContext, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true, true);

            // Title variant of the paragraph-text lookup.
            return _renderMgr.GetTitleText(loginContext, documentId, paragraphId);
        }

        public string GetZoneTitleText(LoginContext loginContext, int documentId, string paragraphId)
        {
            ValidateLoginContext(loginContext, true, true);

            // Zone-title variant of the paragraph-text lookup.
            return _renderMgr.GetZoneTitleText(loginContext, documentId, paragraphId);
        }

        public EditDTO GetSmartEditRange(LoginContext loginContext, int documentId, int modificationCount, string paragraphId, bool returnSection)
        {
            ValidateLoginContext(loginContext, true, true);

            // modificationCount and returnSection are forwarded to select the document state and
            // the range size.
            return _renderMgr.GetSmartEditRange(loginContext, documentId, modificationCount, paragraphId, returnSection);
        }

        public bool ValidateSmartEditRange(LoginContext loginContext, int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            ValidateLoginContext(loginContext, true, true);

            // Checks edit against the other edits in editsDto for this document.
            return _renderMgr.ValidateSmartEditRange(loginContext, documentId, edit, editsDto);
        }

        public bool ValidateSmartEditRangeForOfflineReview(int documentId, EditDTO edit, EditDTO[] editsDto)
        {
            // Offline variant: no login context is taken and no validation is called before
            // delegating.
            return _renderMgr.ValidateSmartEditRangeForOfflineReview(documentId, edit, editsDto);
        }

        public string[] GetExistingRange(LoginContext loginContext, int documentId, EditDTO edit)
        {
            ValidateLoginContext(loginContext, true, true);

            // edit must not be null, because its start and end paragraph ids are read here. This
            // overload then matches the string-id overload below.
            return _renderMgr.GetExistingRange(loginContext, documentId, edit.StartParagraphId, edit.EndParagraphId);
        }

        public string[] GetExistingRange(LoginContext loginContext, int documentId, string startId, string endId)
        {
            ValidateLoginContext(loginContext, true, true);
            // Takes the paragraph ids directly instead of an EditDTO.
            return _renderMgr.GetExistingRange(loginContext, documentId, startId, endId);
        }

        public CellDTO GetExcelResultText(LoginContext loginContext, int documentId, int modificationCount, string paragraphId)
        {
            ValidateLoginContext(loginContext, true, true);

            // Returns the manager's CellDTO for the paragraph id.
            return _renderMgr.GetExcelResultText(loginContext, documentId, modificationCount, paragraphId);
        }

        public XmlElement GetReconcileReport(LoginContext loginContext, ListCommentParamsDTO param, bool showLinks, bool unformatted)
        {
            ValidateLoginContext(loginContext, true);

            // Reconcile reports as XML come from _reconReportGenerator, not _renderMgr.
            return _reconReportGenerator.GetReconcileReport(loginContext, param, showLinks, unformatted);
        }

        public XmlElement GenerateAuditReport(LoginContext loginContext, int documentId, int reviewId, XmlElement options)
        {
            ValidateLoginContext(loginContext, true);

            // loginContext is only validated; the audit report itself is built from documentId,
            // reviewId and options.
            return _renderMgr.GenerateAuditReport(documentId, reviewId, options);
        }

        public virtual string TransformMarkUpText(LoginContext loginContext, XmlNode xmlDiff)
        {
            ValidateLoginContext(loginContext, true);

            // Shortest overload: showMerged is false, and the third argument is fixed to true.
            return _renderMgr.TransformMarkUpText(xmlDiff, false, true);
        }

        public virtual string TransformMarkUpText(LoginContext loginContext, XmlNode xmlDiff, bool showMerged)
        {
            ValidateLoginContext(loginContext, true);

            // Same as above, but the caller chooses showMerged.
            return _renderMgr.TransformMarkUpText(xmlDiff, showMerged, true);
        }

        public virtual string TransformMarkUpText(LoginContext loginContext, XmlNode xmlDiff, XmlDocument colorMap, string paragraphColor, bool isRecon, bool showMerged, bool displayImage = true, bool isClassicMode = true)
        {
            ValidateLoginContext(loginContext, true);
            // The full form passes null as the sixth manager argument. displayImage and
            // isClassicMode default to true when omitted.
            return _renderMgr.TransformMarkUpText(xmlDiff, colorMap, paragraphColor, isRecon, showMerged, null, displayImage, isClassicMode);
        }


        public void BuildAllReconcileReport(LoginContext loginContext, string tempDir, DocumentDTO[] documents)
        {
            ValidateLoginContext(loginContext, true);

            // Only tempDir and documents reach the manager; loginContext is not passed on.
            _renderMgr.BuildAllReconcileReport(tempDir, documents);
        }

        public bool ChangeDocumentType(LoginContext loginContext, int reviewId, int documentId, string documentType)
        {
            ValidateLoginContext(loginContext, true);

            // Changing a document's type is handled by the review manager, and its boolean result
            // is returned.
            return _reviewMgr.ChangeDocumentType(loginContext, reviewId, documentId, documentType);
        }

        public virtual DocumentHtmlDTO GetDocumentContentsAsHtml(LoginContext loginContext, DocumentHtmlRenderingParamsDTO renderParams)
        {
            ValidateLoginContext(loginContext, true);

            // HTML rendering takes a single params DTO and returns the manager's DocumentHtmlDTO.
            return _renderMgr.GetDocumentContentsAsHtml(loginContext, renderParams);
        }

        public List<DistEntryDTO> SearchDelegateCandidates(LoginContext loginContext, string searchText, int reviewId)
        {
            ValidateLoginContext(loginContext, true);

            // Free-text search for delegate candidates within reviewId.
            return _delegationMgr.SearchDelegateCandidates(loginContext, searchText, reviewId);
        }

        public List<DistEntryDTO> GetDelegateCandidatesFromDistributionList(LoginContext loginContext, int distributionId, int reviewId, int workgroupId, bool includeInactiveUser)
        {
            ValidateLoginContext(loginContext, true);
            // Although the public name differs, this calls a SearchDelegateCandidates overload
            // keyed by distributionId and workgroupId, with the inactive-user flag.
            return _delegationMgr.SearchDelegateCandidates(loginContext, distributionId, reviewId, workgroupId, includeInactiveUser);
        }

        public bool IsCandidateHasRole(LoginContext loginContext, WorkgroupMemberDTO workgroupMember, string[] permissionflags)
        {
            ValidateLoginContext(loginContext, true);

            // Checks the member against the given permission flags.
            return _delegationMgr.IsCandidateHasRole(loginContext, workgroupMember, permissionflags);
        }

        public bool ProcessManagerialDelegation(LoginContext loginContext, List<ParticipantDTO> participants, int reviewId)
        {
            ValidateLoginContext(loginContext, true);

            // The whole participant list is handed over in one call, and the manager's boolean
            // result is returned.
            return _delegationMgr.ProcessManagerialDelegation(loginContext, participants, reviewId);
        }

        public bool ProcessSimpleDelegation(LoginContext loginContext, int reviewId, int oldParticipantId, int newParticipantId, string instruction)
        {
            ValidateLoginContext(loginContext, true);

            // Moves the delegation from oldParticipantId to newParticipantId, with instruction
            // passed along.
            return _delegationMgr.ProcessSimpleDelegation(loginContext, reviewId, oldParticipantId, newParticipantId, instruction);
        }

        public List<ParticipantDTO> ListParticipantsByDelegatorId(LoginContext loginContext, int reviewId, int managerDelegatorId)
        {
            ValidateLoginContext(loginContext, true);

            // Lists the participants delegated by managerDelegatorId in the review.
            return _delegationMgr.ListParticipantsByDelegatorId(loginContext, reviewId, managerDelegatorId);
        }

        public DistListDTO[] ListDistLists(LoginContext loginContext, int workgroupId, int subjectId)
        {
            ValidateLoginContext(loginContext, true);

            // Filtered by both workgroup and subject.
            return _distListMgr.ListDistLists(loginContext, workgroupId, subjectId);
        }


        public DistListDTO[] ListDistLists(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // Workgroup-only overload.
            return _distListMgr.ListDistLists(loginContext, workgroupId);
        }

        public DistEntryDTO[] ListDistEntries(LoginContext loginContext, int distListId, int workgroupId, bool showInactiveUsers)
        {
            ValidateLoginContext(loginContext, true);

            // Workgroup shortcut: the reference object is the workgroup itself, so workgroupId is
            // passed both as refObjectId and as workgroupId, and requiredRight is empty.
            return _distListMgr.ListDistEntries(loginContext, distListId, BSInterface.Configs.ObjectType.WORKGROUP, workgroupId, showInactiveUsers, workgroupId, "");
        }

        public DistEntryDTO[] ListDistEntriesByRefObject(LoginContext loginContext, int distListId, BSInterface.Configs.ObjectType refObjectType, int refObjectId, bool showInactiveUsers, int workgroupId, string requiredRight = "")
        {
            ValidateLoginContext(loginContext, true);

            // General form that the workgroup shortcut fills in; requiredRight defaults to an
            // empty string when omitted.
            return _distListMgr.ListDistEntries(loginContext, distListId, refObjectType, refObjectId, showInactiveUsers, workgroupId, requiredRight);
        }

        public DistEntryDTO[] ListDistEntries(LoginContext loginContext, string searchString, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // Search version of the workgroup shortcut: ObjectType.WORKGROUP, workgroupId passed
            // twice, and an empty requiredRight.
            return _distListMgr.ListDistEntries(loginContext, searchString, BSInterface.Configs.ObjectType.WORKGROUP, workgroupId, workgroupId, "");
        }

        public DistEntryDTO[] ListDistEntriesByRefObject(LoginContext loginContext, string searchString, BSInterface.Configs.ObjectType refObjectType, int refObjectId, int workgroupId, string requiredRight = "")
        {
            ValidateLoginContext(loginContext, true);

            // General search form; the caller supplies the reference object type and id.
            return _distListMgr.ListDistEntries(loginContext, searchString, refObjectType, refObjectId, workgroupId, requiredRight);
        }

        public DistListDTO[] ListAllDistLists(LoginContext loginContext)
        {
            ValidateLoginContext(loginContext, true);

            // No workgroup filter is given.
            return _distListMgr.ListAllDistLists(loginContext);
        }

        public DistListDTO[] ListAllDistLists(LoginContext loginContext, int workgroupId)
        {
            ValidateLoginContext(loginContext, true);

            // Same listing, but scoped by workgroupId.
            return _distListMgr.ListAllDistLists(loginContext, workgroupId);
        }
    }
}
