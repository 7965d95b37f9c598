/*
 * Exposes the backend's review, document, comment, settings and login operations as a SOAP web
 * service. Most web methods either check an access key with ValidateAccessKey or turn a login
 * context id into a LoginContext with FindLoginContext, then forward the call to the object from
 * GetBsInterface. Login1 creates the login context, and PrepareLoginContext turns it into the id
 * string that later calls pass back. Every exception is passed through HandleException, and the
 * exception it returns is thrown to the caller. A few methods add their own participant checks
 * before forwarding. The static GetCommentsForPlugin builds the CommentsForPlugin bundle that a
 * document viewer plug-in loads, using backend data, session state and role permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml;
using static Selnomex.Tara.BSInterface.Authentication;
using Selnomex.Tara.BSInterface.DTOs;
using static Selnomex.Tara.BSInterface.Workgroups;
using static Selnomex.Tara.BSInterface.Authorization;
using static Selnomex.Tara.BSInterface.Subjects;
using static Selnomex.Tara.BSInterface.Participants;
using Selnomex.Tara.Common;
using static Selnomex.Tara.BSInterface.Configs;
using static Selnomex.Tara.BSInterface.DistLists;
using static Selnomex.Tara.BSInterface.Reviews;
using static Selnomex.Tara.BSInterface.Documents;
using static Selnomex.Tara.BSInterface.SystemSettings;
using static Selnomex.Tara.BSInterface.StatusCodes;
using static Selnomex.Tara.BSInterface.Comments;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
using static Selnomex.Tara.BSInterface.ServerInfo;
using static Selnomex.Tara.BSInterface.SystemConnector;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.TaraWeb.Services
   {
   /// <summary>
   /// Revision 2.  Does not reference data types in the assembly Selnomex.Tara.TaraServerIntf, so that they don't need to be
   /// recompiled when re-linking the web service with an upgraded Selnomex.Tara.TaraServerIntf.  The Rev 2 interface is what went
   /// into production with Tara 2.5 and Tara 3 and will not be changed, except to add methods that do not involve changes
   /// to the data types referenced.
   /// </summary>
   [WebService(Namespace = "http://selnomex.com/tara/taraws2")]
   public class TaraWS2 : TaraAbstractWS
      {
      /// <summary>
      /// Container released by Dispose; it is released only when it has been set, because the
      /// designer initializer below assigns nothing.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// The instance is created per request by the web service runtime, so it holds no state
      /// between calls apart from what the base class reaches through _appMgr and the session.
      /// </summary>
      public TaraWS2()
         {
         InitializeComponent();
         }

      private void InitializeComponent()
         {
         }

      /// <summary>
      /// Releases the container only on an explicit dispose (disposing is true), not from a
      /// finalizer, and then lets the base class release its own resources.
      /// </summary>
      protected override void Dispose(bool disposing)
         {
         if (disposing && components != null)
            {
            components.Dispose();
            }
         base.Dispose(disposing);
         }

      #region VARIOUS

      /// <summary>
      /// Needs only the access key and no login context, so it can be called before anyone has
      /// logged in.
      /// </summary>
      [WebMethod]
      public SystemConnectorDTO[] ListSystemConnectors(
         string accessKey)
         {
         // The try/catch shape is repeated by each web method: any failure, including a rejected
         // access key, goes through HandleException, and the exception it returns is the one
         // thrown to the SOAP caller.
         try
            {
            // The key is checked before any backend call, so a bad key fails without touching the
            // backend.
            ValidateAccessKey(accessKey);
            return GetBsInterface().ListSystemConnectors();
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      /// <summary>
      /// Get the server revision number.
      /// </summary>
      [WebMethod]
      public string GetServerRevision(
         string accessKey)
         {
         try
            {
            ValidateAccessKey(accessKey);
            return GetBsInterface().GetServerRevision();
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      /// <summary>
      /// Check To see if the specified Client version is compatible with this server.
      /// </summary>
      [WebMethod]
      public bool IsValidVersion(
         string accessKey,
         string version)
         {
         try
            {
            ValidateAccessKey(accessKey);
            // The compatibility decision is made entirely by the backend from the version string
            // given; an incompatible version returns false rather than throwing.
            return GetBsInterface().IsValidVersion(version);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region LOGIN/LOGOUT/change workgroup

      /// <summary>
      /// Login, given a username and password.
      /// </summary>
      [WebMethod]
      public string Login1(
         string accessKey, string connectorContext, string username, string password, string userArg1, string userArg2, string authenticator)
         {
         try
            {
            ValidateAccessKey(accessKey);
            // The backend authenticates the user and returns a LoginContext object, which cannot
            // cross the SOAP boundary as it is.
            LoginContext lc = GetBsInterface().Login(connectorContext, username, password, userArg1, userArg2, authenticator);
            // Registers the context together with the access key and returns the id string that
            // every later loginContextId parameter must carry.
            return PrepareLoginContext(lc, accessKey);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      [WebMethod]
      public LoginContextDTO GetLoginContext(
         string loginContextId)
         {
         try
            {
            // Takes no access key; the login context id alone identifies the caller, and
            // FindLoginContext resolving it is the only check made here.
            return GetBsInterface().GetLoginContext(FindLoginContext(loginContextId));
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// Logout a user, given a Login Context Id.
      /// </summary>
      [WebMethod]
      public void Logout(
         string loginContextId)
         {
         try
            {
            // The backend logout runs first. If it throws, the removal on the next line is skipped
            // and the context stays registered with the application manager.
            GetBsInterface().Logout(_appMgr.FindLoginContext(Context, loginContextId, false));
            // Once removed, the id no longer resolves, so later calls that pass it fail inside
            // FindLoginContext.
            _appMgr.RemoveLoginContext(Context, loginContextId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// Change a user's current workgroup.
      /// </summary>
      [WebMethod]
      public void ChangeWorkgroup(
         string loginContextId,
         int workgroupId)
         {
         try
            {
            // The new current workgroup is recorded against the resolved context, so later calls
            // that use the same id see it.
            GetBsInterface().ChangeWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// Change a user's current home workgroup.
      /// </summary>
      [WebMethod]
      public void ChangeHomeWorkgroup(
         string loginContextId,
         int homeWorkgroupId)
         {
         try
            {
            GetBsInterface().ChangeHomeWorkgroup(FindLoginContext(loginContextId), homeWorkgroupId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region FILE FORMATS

      /// <summary>
      /// Both the file extension and the MIME content type are passed on; which of them decides the
      /// result is up to the backend.
      /// </summary>
      [WebMethod]
      public FileFormatDTO GuessFileFormat(
         string accessKey,
         string fileExtension,
         string contentType)
         {
         try
            {
            ValidateAccessKey(accessKey);
            return GetBsInterface().GuessFileFormat(fileExtension, contentType);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region CONFIG

      /// <summary>
      /// Return the server config.
      /// </summary>
      [WebMethod]
      public ConfigEntryDTO[] GetServerConfig(
         string accessKey)
         {
         try
            {
            ValidateAccessKey(accessKey);
            return GetBsInterface().GetServerConfig();
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// Return the feedback config.
      /// </summary>
      [WebMethod]
      public FeedbackConfigDTO GetFeedbackConfig(
         string accessKey)
         {
         try
            {
            ValidateAccessKey(accessKey);
            return GetBsInterface().GetFeedbackConfig();
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// Return whether feedback is enabled.
      /// </summary>
      [WebMethod]
      public bool GetFeedbackConfigForDocumentUploader(
         string loginContextId,
         int reviewId)
         {
         try
            {
            // Returns a per-review boolean for the calling user, unlike GetFeedbackConfig, which
            // returns the global feedback config and needs only the access key.
            return GetBsInterface().GetFeedbackConfigForDocumentUploader(FindLoginContext(loginContextId), reviewId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public void SaveSettings(string loginContextId, SettingsDTO dto)
         {
         try
            {
            // Saves a single settings object for the calling user's context.
            GetBsInterface().SaveSettings(FindLoginContext(loginContextId), dto);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// SOAP web methods cannot be overloaded by parameter list alone, so the array overload of
      /// the backend call is exposed under a separate name; the same applies to the other methods
      /// whose names end in 1.
      /// </summary>
      [WebMethod]
      public void SaveSettings1(string loginContextId, SettingsDTO[] dtos, bool replaceAll)
         {
         try
            {
            // Saves the whole array in one backend call; replaceAll is passed through unchanged
            // for the backend to decide whether existing settings are replaced.
            GetBsInterface().SaveSettings(FindLoginContext(loginContextId), dtos, replaceAll);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public void DeleteSettings(string loginContextId, int objectid)
         {
         try
            {
            // Deletes by object id within the caller's login context.
            GetBsInterface().DeleteSettings(FindLoginContext(loginContextId), objectid);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      [WebMethod]
      public SettingsDTO[] ListEmailOptions(string loginContextId, int reviewId)
         {
         try
            {
            // Email option settings are listed for one review in the caller's context.
            return GetBsInterface().ListEmailOptions(FindLoginContext(loginContextId), reviewId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// Takes neither an access key nor a login context id, so any caller that can reach the
      /// endpoint receives the status code list.
      /// </summary>
      [WebMethod]
      public StatusCodeDTO[] ListStatusCodes()
         {
         try
            {
            return GetBsInterface().ListStatusCodes();
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region DISTRIBUTION LIST


      [WebMethod]
      public DistListDTO[] ListDistLists(
         string loginContextId,
         int workgroupId, int subjectId)
         {
         try
            {
            // Filters distribution lists by both workgroup and subject; ListDistLists1 below uses
            // only the workgroup.
            return GetBsInterface().ListDistLists(FindLoginContext(loginContextId), workgroupId, subjectId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public DistListDTO[] ListDistLists1(
         string loginContextId,
         int workgroupId)
         {
         try
            {
            return GetBsInterface().ListDistLists(FindLoginContext(loginContextId), workgroupId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      [WebMethod]
      public DistListDTO[] ListAllDistLists(
         string loginContextId)
         {
         try
            {
            // Lists every distribution list visible to the caller, with no workgroup or subject
            // filter.
            return GetBsInterface().ListAllDistLists(FindLoginContext(loginContextId));
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public DistEntryDTO[] ListDistEntries(
         string loginContextId,
         int distListId,
         int workgroupId,
         bool showInactiveUsers)
         {
         try
            {
            // Returns the members of one distribution list within a workgroup; showInactiveUsers
            // controls whether inactive users are included.
            return GetBsInterface().ListDistEntries(FindLoginContext(loginContextId), distListId, workgroupId, showInactiveUsers);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public DistEntryDTO[] ListDistEntries1(
         string loginContextId,
         string searchString,
         int workgroupId)
         {
         try
            {
            // Looks up entries by a search string instead of a list id, within the given
            // workgroup.
            return GetBsInterface().ListDistEntries(FindLoginContext(loginContextId), searchString, workgroupId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      #endregion

      #region REVIEWS (CREATE, etc.)

      // Returns objectid
      [WebMethod]
      public int SaveReview(
         string loginContextId,
         ReviewDTO dto)
         {
         try
            {
            // The DTO is handed to the backend as received; the returned object id is what the
            // caller uses for later calls on the review.
            return GetBsInterface().SaveReview(FindLoginContext(loginContextId), dto);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public void DeleteReview(
         string loginContextId,
         int reviewId)
         {
         try
            {
            // Deletes by review id; any permission check is left to the backend.
            GetBsInterface().DeleteReview(FindLoginContext(loginContextId), reviewId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public ReviewDTO GetReview(
         string loginContextId,
         int reviewId)
         {
         try
            {
            return GetBsInterface().GetReview(FindLoginContext(loginContextId), reviewId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region PARTICIPANTS

      // Returns objectid of participant
      [WebMethod]
      public int SaveParticipant(
         string loginContextId,
         ParticipantDTO participantDto)
         {
         try
            {
            // The participant DTO goes to the backend unchanged, and the id it returns is passed
            // straight back.
            return GetBsInterface().SaveParticipant(FindLoginContext(loginContextId), participantDto);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region DOCUMENTS

      // Returns objectid of document
      [WebMethod]
      public int SaveDocument(
         string loginContextId,
         DocumentDTO documentDto,
         ReviewDocumentDTO reviewDocumentDto,
         FileContentDTO[] fileContents)
         {
         try
            {
            // The document metadata, its link to a review and the file contents are saved in one
            // backend call, and the new document's object id is returned.
            return GetBsInterface().SaveDocument(FindLoginContext(loginContextId), documentDto, reviewDocumentDto, fileContents);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region WORKGROUPS

      [WebMethod]
      public WorkgroupDTO[] ListWorkgroupsForSubject(
         string loginContextId,
         int subjectId,
         string workgroupPermission,
         bool includeMember)
         {
         try
            {
            // The permission name and the includeMember flag are passed through as strings and
            // booleans, so their meaning is set by the backend.
            return GetBsInterface().ListWorkgroupsForSubject(
               FindLoginContext(loginContextId), subjectId, workgroupPermission, includeMember);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      #endregion

      #region SEARCH

      [WebMethod]
      public ReviewDTO[] ListReviews(
         string loginContextId,
         ListReviewDTO listReviewDto)
         {
         try
            {
            // Search criteria arrive in a single DTO so that the SOAP signature does not change
            // when criteria are added.
            return GetBsInterface().ListReviews(
               FindLoginContext(loginContextId), listReviewDto);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      #region AUTOLINK

      [WebMethod]
      public void SaveAutoLink(
         string loginContextId,
         int reviewId,
         int linkedReviewId)
         {
         try
            {
            // Links reviewId to linkedReviewId for the caller's context; GetAutoLink reads that
            // link back as an int.
            GetBsInterface().SaveAutoLink(
               FindLoginContext(loginContextId), reviewId, linkedReviewId);
            return;
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public int GetAutoLink(
         string loginContextId,
         int reviewId)
         {
         try
            {
            return GetBsInterface().GetAutoLink(
               FindLoginContext(loginContextId), reviewId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion

      [WebMethod]
      public WorkgroupDTO GetWorkgroup(
         string loginContextId, int workgroupId)
         {
         try
            {
            // Looks up a workgroup by id; GetWorkgroupByName below does the same by name.
            return GetBsInterface().GetWorkgroup(FindLoginContext(loginContextId), workgroupId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      [WebMethod]
      public WorkgroupDTO GetWorkgroupByName(
         string loginContextId, string workgroupName)
         {
         try
            {
            return GetBsInterface().GetWorkgroupByName(FindLoginContext(loginContextId), workgroupName);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      /// <summary>
      /// This method is basically the same as TaraWS GetCommentDetails, but with introduction of "plugin context"s to keep track of 
      /// path to pdf & parameters, we can reduce the number of arguments to populate the plug-in method.
      /// </summary>
      [WebMethod]
      public CommentsForPlugin GetCommentsForPlugin(
         string loginContextId, int documentId, string vid)
         {
         try
            {
            // The session that belongs to this login context holds the viewer plug-in contexts;
            // the true argument is passed on to FindSession unchanged.
            HttpSessionStateBase session = _appMgr.FindSession(loginContextId, true);
            // Plug-in contexts are keyed by the document id with the vid appended as text; for
            // example, documentId 42 and vid "a1" give the key "42a1".
            string id = documentId + vid;
            // Returns null when no plug-in context was stored under this key in the session, and
            // that case is rejected just below.
            ViewerPluginContext pluginContext = ViewerPluginContext.Get(session, id);
            if (pluginContext == null)
               {
               throw new TaraUserException(
                  TaraUserExceptionCode.PluginContextIsInvalid,
                  "Plug-in context " + id + " is not valid", null);
               }
            // The web method has no use for the custom PDF selection, so the out value is received
            // here and then ignored.
            PdfCustomSelection pcs;
            // Forwards to the static overload with this service's application manager, so both
            // callers share one way of building the bundle.
            return GetCommentsForPlugin(_appMgr, FindLoginContext(loginContextId), session, pluginContext, out pcs);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public ParticipantDTO GetParticipant1(
         string loginContextId, int reviewId, int subjectId, bool includeReviewDto)
         {
         try
            {
            // Only sysadmins, monitors and participants of the review may get a participant record.

            BSInterface.BSInterface bsInterface = GetBsInterface();
            LoginContext loginContext = FindLoginContext(loginContextId);
            // The caller's own participant record for the review is fetched only to test whether
            // it is null, so the review DTO is not requested.
            ParticipantDTO myPartDto = bsInterface.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);

            // The request passes if any one of three things is true: the caller is a sysadmin, the
            // caller is a workgroup monitor, or the caller's own participant record exists. For
            // example, user 5 asking for subject 9's record on review 3 succeeds if user 5
            // participates in review 3.
            if (!bsInterface.IsSysAdmin(loginContext) && !bsInterface.IsWorkgroupMonitor(loginContext) && myPartDto == null)
               {
               throw new TaraUserException(
                  TaraUserExceptionCode.ActionNotAuthorized,
                  "User " + loginContext.SubjectId + " is not a participant, monitor or license admin for review " + reviewId, "");
               }
            // Only after the check passes is the requested subject's record fetched, with
            // includeReviewDto as the caller asked.
            return bsInterface.GetParticipant(loginContext, reviewId, subjectId, includeReviewDto);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }



      [WebMethod]
      public SubjectDTO GetSubject(
         string loginContextId, int subjectId, bool populateSubjectExtSources)
         {
         try
            {
            // populateSubjectExtSources is passed through, so the backend decides whether the
            // external source entries are filled in.
            return GetBsInterface().GetSubject(FindLoginContext(loginContextId), subjectId, populateSubjectExtSources);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public bool HasRequiredPermission(
         string loginContextId, string PermissionType, string Role, string RequiredRight)
         {
         try
            {
            // All three permission strings are forwarded unchanged to be evaluated against the
            // caller's context.
            return GetBsInterface().HasRequiredPermission(FindLoginContext(loginContextId),PermissionType, Role, RequiredRight);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public ParticipantDTO[] ListParticipantsBySubject(
         string loginContextId, ListParticipantParamsDTO listParticipantParamsDto)
         {
         try
            {
            LoginContext lc = FindLoginContext(loginContextId);
            // Callers may list participations only for themselves; for example, a context for
            // subject 5 that sends SubjectId 7 is rejected. A null parameter object throws a
            // NullReferenceException here, which goes through HandleException like any other
            // failure.
            if (listParticipantParamsDto.SubjectId != lc.SubjectId)
               {
               throw new TaraUserException(
                  TaraUserExceptionCode.ActionNotAuthorized,
                  "User " + lc.SubjectId + " is not the same as the user in thelpdto " + listParticipantParamsDto.SubjectId, "");
               }
            return GetBsInterface().ListParticipantsBySubject(lc, listParticipantParamsDto);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }


      [WebMethod]
      public byte[] MakeOfflineDataPacket(
         string loginContextId,
         int reviewId)
         {
         try
            {
            // The packet is returned as raw bytes, which the SOAP serializer encodes as base64 in
            // the response.
            return GetBsInterface().MakeOfflineDataPacket(FindLoginContext(loginContextId), reviewId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      [WebMethod]
      public DocumentDTO[] ListDocuments(
         string loginContextId, int reviewId, bool includeReferenceOnly, bool includeNonPrepared)
         {
         try
            {
            // Only sysadmins, monitors and participants of the review may list its documents.

            BSInterface.BSInterface bsInterface = GetBsInterface();
            LoginContext loginContext = FindLoginContext(loginContextId);
            // The same participant, monitor or sysadmin gate as in GetParticipant1 is applied
            // before the document list is fetched.
            ParticipantDTO myPartDto = bsInterface.GetParticipant(loginContext, reviewId, loginContext.SubjectId, false);

            if (!bsInterface.IsSysAdmin(loginContext) && !bsInterface.IsWorkgroupMonitor(loginContext) && myPartDto == null)
               {
               throw new TaraUserException(
                  TaraUserExceptionCode.ActionNotAuthorized,
                  "User " + loginContext.SubjectId + " is not a participant, monitor or license admin for review " + reviewId, "");
               }
            // The two flags are forwarded so the backend can include reference-only and
            // not-yet-prepared documents.
            return bsInterface.ListDocuments(loginContext, reviewId, includeReferenceOnly, includeNonPrepared);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #region COMMENTS

      /// <summary>
      /// This method is basically the same as the TaraWS method, but it also works in Plugin mode (where current document and PDF file
      /// object is held in the plugin context)
      /// </summary>
      public static CommentsForPlugin GetCommentsForPlugin(
         AppManager appMgr,
         LoginContext loginContext,
         HttpSessionStateBase session,
         ViewerPluginContext pluginContext,
         out PdfCustomSelection pcs)
         {

         // Static so that it can be called with any AppManager and session; the backend comes from
         // appMgr rather than GetBsInterface, and the review and document ids come from the
         // plug-in context.
         BSInterface.BSInterface bsInterface = appMgr.BSInterface;

         CommentsForPlugin cfp = new CommentsForPlugin();
         // The document and review are loaded first, because the code below reads their format
         // name, object ids and status.
         cfp.DocumentDTO = bsInterface.GetDocument(loginContext, pluginContext.DocumentId, pluginContext.ReviewId);
         cfp.ReviewDTO = bsInterface.GetReview(loginContext, pluginContext.ReviewId);
         // The review's AllowDownload configuration decides AllowSaveAs; see the assignment below.
         ConfigDTO configDTO0 = bsInterface.GetConfiguration(
            loginContext, ObjectType.REVIEW, pluginContext.ReviewId, "AllowDownload");

         // The enum name is sent as text, for example "REVIEW".
         cfp.PluginMode = pluginContext.Mode.ToString();

         cfp.ServerVersion = bsInterface.GetServerRevision();


         // AllowSaveAs is true only when the first integer parameter of the AllowDownload
         // configuration counts as true.
         cfp.AllowSaveAs = configDTO0.IsIntParam1True;

         ListCommentParamsDTO listCommentsParamsDto = new ListCommentParamsDTO();
         // Stays null unless a non-review mode finds a custom selection for this document format,
         // and callers receive it through the out parameter.
         pcs = null;

         // In REVIEW mode the comment filters come from the review controller stored in the
         // session under this vid; the auto-refresh interval comes from the same controller.
         if (pluginContext.Mode == ViewerPluginContext.PluginMode.REVIEW)
            {
            // This actually sets up the Listing the comment dto before this is called with ListCommentParamsDto by SetupReviewController and set with the
            // autorefreshtime before this is called
            ReviewController controller = ReviewController.Get(session, pluginContext.Vid);
            controller.FillListCommentParams(listCommentsParamsDto);
            cfp.AutoRefreshTimer = controller.AutoRefresh;
            }
         else
            {
            // Any other mode uses the comment selection stored in the session under "Download";
            // when there is none, the list parameters keep their defaults and only the ids set
            // below narrow the list.
            CommonControls.CommentSelector.CommentSelection downloadCommentsSelection = CommonControls.CommentSelector.GetSelection(
               session, "Download", "");
            if (downloadCommentsSelection != null)
               {
               CommonControls.CommentSelector.FillListCommentParams(listCommentsParamsDto, downloadCommentsSelection, false);
               // Custom selections are held per document format, so the document's FormatName
               // picks the entry that applies.
               XmlElement customSelectionXmlElement = downloadCommentsSelection.GetCustomSelection(cfp.DocumentDTO.FormatName);
               if (customSelectionXmlElement != null)
                  {
                  pcs = new PdfCustomSelection(customSelectionXmlElement);
                  }
               }
            }

         // The ids are set after the controller or selection has filled the parameters, so they
         // always point at this document and review whatever those filled in.
         listCommentsParamsDto.DocumentId = cfp.DocumentDTO.ObjectId;
         listCommentsParamsDto.ReviewId = cfp.ReviewDTO.ObjectId;
         // Each comment then carries its author's SubjectDTO, which the loop further down collects
         // into SubjectDTOs.
         listCommentsParamsDto.IncludeSubjectDto = true;

         // Each entry is a paragraph's details, and its Comments field is an array of comment
         // groups, each group itself an array.
         cfp.ParagraphDetails = bsInterface.GetParagraphCommentDetails(loginContext, listCommentsParamsDto, null);

         // Populate the list of subjects, and clean up the comments so that each one only includes the information that we need (which
         // removes a lot of the bulkiness)
         Dictionary<int, SubjectDTO> dictionaryOfSubjects = new Dictionary<int, SubjectDTO>();
         // Cleaning happens only when the custom selection asks for it; it reduces each group to
         // its first comment.
         if (pcs != null && pcs.CleanComments)
            {
            foreach (ParagraphCommentDetailsDTO commentDetails in cfp.ParagraphDetails)
               {
               for (int j = 0; j < commentDetails.Comments.Length; j++)
                  {
                  CommentDTO[] comments = commentDetails.Comments[j];

                  // Only the first comment of a group survives cleaning; for example, a group of
                  // three becomes a one-element array that holds the first one.
                  CommentDTO comment = comments[0];
                  // IE 11 freaks out if these are null or empty, as is often the case with carryovers.
                  if (comment.ParagraphId == "") comment.ParagraphId = "-1";
                  // The status is forced to "O", reconcile text is dropped and HasChildren is set
                  // to false, matching the removal of the rest of the group.
                  comment.Status = "O";
                  comment.ReconcileText = null;
                  comment.HasChildren = false;
                  // if it's not a comment, we don't need the comment text (its really a version's paragraph text)
                  if (comment.CommentType != "C")
                     {
                     comment.CommentText = null;
                     }
                  // there's no endpoint for author name, so we set subject id to 1 to implicitly pass the author name
                  if (!Utils.StringIsEmpty(pcs.CommentAuthor))
                     {
                     // Subject id 1 matches the placeholder subject built below, which carries the
                     // configured author name.
                     comment.SubjectId = 1;
                     }
                  // DateTime.MinValue means that no date override was configured, so the original
                  // dates are kept.
                  if (pcs.CommentDate != DateTime.MinValue)
                     {
                     // setting date is by changing the create and updated date
                     comment.CreateDate = pcs.CommentDate;
                     comment.UpdateDate = pcs.CommentDate;
                     }
                  // The group is replaced by a new one-element array that holds the modified first
                  // comment.
                  commentDetails.Comments[j] = new CommentDTO[] { comment };
                  }
               }
            }

         // True only when cleaning is on and an author name is set; in that case real authors are
         // not collected at all.
         bool useCommentAuthor = pcs != null && pcs.CleanComments && !Utils.StringIsEmpty(pcs.CommentAuthor);
         // as an added performance measure, when we clean comments, we can "fake" the comment author (since there's no need for a real new one)
         if (useCommentAuthor)
            {
            // The placeholder subject with id 1 becomes the only entry in SubjectDTOs, since the
            // collection steps below are skipped.
            SubjectDTO subjectDto = new SubjectDTO();
            subjectDto.ObjectId = 1;
            subjectDto.FullName = pcs.CommentAuthor;
            dictionaryOfSubjects[1] = subjectDto;
            }

         // Every comment's author is moved into one dictionary keyed by subject id and then
         // removed from the comment, so each subject is sent once rather than with every comment;
         // when ids repeat, the last DTO seen wins.
         foreach (ParagraphCommentDetailsDTO commentDetails in cfp.ParagraphDetails)
            {
            foreach (CommentDTO[] comments in commentDetails.Comments)
               {
               foreach (CommentDTO comment in comments)
                  {
                  // Runs again here because the cleaning pass above covers only first comments,
                  // and only when cleaning is on.
                  if (comment.ParagraphId == "") comment.ParagraphId = "-1"; // IE 11 freaks out if these are null or empty, as is often the case with carryovers.
                  if (!useCommentAuthor)
                     {
                     dictionaryOfSubjects[comment.SubjectId] = comment.SubjectDTO;
                     }
                  comment.SubjectDTO = null;
                  }
               // Only the first comment in a group is checked for a reconcile subject; that
               // subject is collected by ReconcileSubjectId and then stripped in the same way as
               // the authors.
               if (comments[0].ReconcileSubjectDTO != null)
                  {
                  if (!useCommentAuthor)
                     {
                     dictionaryOfSubjects[comments[0].ReconcileSubjectId] = comments[0].ReconcileSubjectDTO;
                     }
                  comments[0].ReconcileSubjectDTO = null;
                  }
               }
            }
         // The order of the array follows the dictionary's enumeration, not the order of the
         // comments.
         cfp.SubjectDTOs = new List<SubjectDTO>(dictionaryOfSubjects.Values).ToArray();
         // Now figure out permission information

         ParticipantDTO participantDto =
            bsInterface.GetParticipant(loginContext, cfp.ReviewDTO.ObjectId,loginContext.SubjectId, false);

         // Without a participant record, CanComment, CanAccept, CanReOpen, IsOffline and
         // IsCloseout stay false, and LastCommentId stays 0.
         if (participantDto == null)
            {
            // Monitors, and those who otherwise don't have participant records, cannot comment or accept.
            // so this else clause, we just leave the default boolean constructor values 
            }
         else
            {
            cfp.IsOffline = appMgr.BSInterface.IsInOfflineMode();
            // The next id is parsed from server config, so a non-numeric value makes Int32.Parse
            // throw and fails the whole call.
            if (cfp.IsOffline)
               {
               // Since the offline mode comment synchronization algorithm depends on all changes being captured with unique negative numbered ids, 
               // we need to let the viewer know what the next number to use is.
               cfp.LastCommentId = Int32.Parse(appMgr.ServerConfig.GetConfig("Tara.Offline.Client.NextId"));
               }
            // Statuses "P" and "O" count as active and "C" as closeout; any other status gives no
            // comment or accept rights.
            bool isActiveReviewOrOpenForm = cfp.ReviewDTO.Status == "P" || cfp.ReviewDTO.Status == "O";

            cfp.IsCloseout = cfp.ReviewDTO.Status == "C";

            // The participant's role name selects the permission set whose flags are tested below.
            Selnomex.Tara.Shared.PermissionSet rolePermissionSet = appMgr.PermissionSets.GetReviewRole(participantDto.Role);

            // Accepting needs the AUTHOR flag and a status of P, O or C. For example, an author in
            // a "C" review gets CanAccept and therefore CanComment.
            cfp.CanAccept = (isActiveReviewOrOpenForm || cfp.IsCloseout) && rolePermissionSet.ContainsFlag("AUTHOR");
            // Commenting also comes from the COMMENT flag, but only in P or O; a role with only
            // COMMENT in a "C" review gets neither right.
            cfp.CanComment = cfp.CanAccept || (
               isActiveReviewOrOpenForm && rolePermissionSet.ContainsFlag("COMMENT"));

            bool reOpenCommentAllowed = bsInterface.IsPermittedByConfiguration(
               loginContext, ObjectType.REVIEW, pluginContext.ReviewId, "ReOpenComment");
            // Reopening needs both the accept right and the review's ReOpenComment configuration.
            cfp.CanReOpen = cfp.CanAccept && reOpenCommentAllowed;
            }

         return cfp;
         }

      /// <summary>
      /// Save a comment.
      /// </summary>
      [WebMethod]
      public int SaveComment(
         string loginContextId,
         CommentDTO commentDto)
         {
         try
            {
            // The saved comment's id comes back from the backend; the true argument is passed
            // through unchanged.
            return GetBsInterface().SaveComment(FindLoginContext(loginContextId), commentDto, true);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      /// <summary>
      /// Delete a comment.
      /// </summary>
      [WebMethod]
      public void DeleteComment(
         string loginContextId,
         int commentId)
         {
         try
            {
            // Deletes by comment id in the caller's context; any ownership check is left to the
            // backend.
            GetBsInterface().DeleteComment(FindLoginContext(loginContextId), commentId);
            }
         catch (Exception e)
            {
            throw HandleException(e);
            }
         }

      #endregion


      /// <summary>
      /// Return type of the plug-in web method; its public fields are serialized as the SOAP
      /// response, and fields that are never assigned keep their default values.
      /// </summary>
      public class CommentsForPlugin
         {
         public string PluginMode;
         public string ServerVersion;
         /// <summary>
         /// Set only in REVIEW mode, and left at 0 in every other mode.
         /// </summary>
         public int AutoRefreshTimer;
         public DocumentDTO DocumentDTO;
         public ReviewDTO ReviewDTO;
         /// <summary>
         /// The authors and reconcile subjects referenced by the comments, one per subject id, or
         /// the single placeholder author when cleaning with an author name.
         /// </summary>
         public SubjectDTO[] SubjectDTOs;
         /// <summary>
         /// The comments in these entries have their SubjectDTO and first-comment
         /// ReconcileSubjectDTO set to null; look up SubjectId in SubjectDTOs instead.
         /// </summary>
         public ParagraphCommentDetailsDTO[] ParagraphDetails;
         public bool CanComment;
         public bool CanAccept;
         public bool CanReOpen;
         public bool IsOffline;
         public bool IsCloseout;
         /// <summary>
         /// Filled only when the caller is a participant and the server is in offline mode;
         /// otherwise 0.
         /// </summary>
         public int LastCommentId;
         /// <summary>
         /// Taken from the review's AllowDownload configuration rather than from a save-specific
         /// setting.
         /// </summary>
         public bool AllowSaveAs;
         }



      }
   }
