/*
 * Script-callable web service that lets a client check that the server responds, check its login
 * state and upload a review's offline work. Each call resolves the caller's LoginContext from a
 * string id, and every back-end call goes through GetBsInterface, which follows
 * AppManager.LoopbackMode. SyncOfflineReview runs in fixed stages: parse the ids, reject missing,
 * deleted, closed, completed or unsupported targets, and turn each offline comment into a
 * CommentDTO. It then validates and saves the batch, updates the participant, and drops the review
 * from the context's offline lists unless told to keep it. Results are anonymous objects with
 * success and message fields and usually errorType.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Web;
using System;
using System.Web.Services;
using log4net;
using System.Web.Script.Serialization;
using System.Reflection;
using System.Globalization;

using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Common;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Shared;
using System.Linq;

namespace Selnomex.Tara.TaraWeb.Services
{
    [WebService(Namespace = "http://selnomex.com/tara/taraws")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class OfflineWebService : WebService
    {
        protected AppManager _appMgr;
        /// <summary>
        /// One logger for the declaring type, shared by all instances and used on every error path
        /// below.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected Selnomex.Tara.BSInterface.BSInterface GetBsInterface()
        {
            // Checked on each call rather than stored, so every back-end operation follows the
            // current LoopbackMode value.
            if (_appMgr.LoopbackMode)
            {
                return _appMgr.LocalBSInterface;
            }
            else
            {
                return _appMgr.BSInterface;
            }
        }
        public OfflineWebService()
        {
            // Looked up from application state at construction; GetBsInterface and
            // FindLoginContext both depend on it being set.
            _appMgr = AppManager.GetInstance(Application);
        }

        protected LoginContext FindLoginContext(string loginContextId)
        {
            LoginContext loginContext = _appMgr.FindLoginContext(Context, loginContextId, true);

            log.Debug("Found context id " + loginContextId);
            // If the lookup returns null, reading SubjectDTO throws here. CheckLoginStatus turns
            // that into a failed result, while SyncOfflineReview catches only TaraException and
            // HttpRequestValidationException and lets it escape.
            CultureSwitch.SetThreadCulture(loginContext.SubjectDTO.CultureName, _appMgr.CultureConfig);
            return loginContext;
        }

        protected string GetServiceRef()
        {
            String ApplicationPath = Context.Request.ApplicationPath;
            if (ApplicationPath == "/")
            {
                ApplicationPath = "";
            }
            // Example: ApplicationPath "/tara" with FilePath "/tara/Services/X.asmx" gives
            // "Services/X.asmx". At the root, "/" becomes "" and only the leading slash is cut.
            return Context.Request.FilePath.Substring(ApplicationPath.Length + 1);
        }

        [WebMethod]
        public bool CheckServerStatus()
        {
            // Always true and needs no login context.
            return true;
        }

        [WebMethod]
        public object CheckLoginStatus(string loginContextId)
        {
            // Only whether the lookup and culture switch succeed matters; the context is
            // discarded, and any exception is logged and becomes success false with the localized
            // invalid-or-expired message.
            try
            {
                LoginContext loginContext = FindLoginContext(loginContextId);
            }
            catch (Exception ex)
            {
                log.Error(Resources.OfflineWebService.FailedToGetLoginContext + " " + Resources.OfflineWebService.ErrorMessage + " " + ex.ToString());
                return new { success = false, message = Resources.OfflineWebService.LoginIsNotValidOrSessionExpired };
            }
            return new { success = true, message = string.Empty };
        }

        [WebMethod]
        public object SyncOfflineReview(string loginContextId, string ParticipantStatus, string ParticipantSummary, string ParticipantWatch, string ReviewIdInString, string DocumentIdInString, bool boolUploadAndKeep, List<object> OfflineComment)
        {
            try
            {
                // Convert.ToInt32 turns a null string into 0 and throws FormatException on text
                // such as "abc"; that exception is not caught below, so it leaves the method
                // instead of producing a result object.
                int ReviewId = Convert.ToInt32(ReviewIdInString);
                int DocumentId = Convert.ToInt32(DocumentIdInString);
                LoginContext loginContext = FindLoginContext(loginContextId);
                // Fetched once and reused when normalizing every comment's HTML in the loop.
                string nbspReplacementEntity = GetBsInterface().GetNBSPReplacementEntity(loginContext);
                List<CommentDTO> commentDTOs = new List<CommentDTO>();
                // The checks below run in a fixed order, and the first failure returns: missing or
                // deleted review, status "C" (ReviewClosed), status "T" (ReviewCompleted),
                // document not found for this review, then obsolete document server version. No
                // comment is processed until all of them pass.
                ReviewDTO reviewDTO = GetBsInterface().GetReview(loginContext, ReviewId);

                //---------- Start Validation For Deleted Review, Document And Document-Review ----------
                if (reviewDTO == null || reviewDTO.Deleted == 1)
                {
                    var strErrorMessage = Resources.OfflineWebService.FailedToSyncCommentBecauseOfReviewDeleted;
                    log.Error("(Review ID : " + strErrorMessage + ") " + Resources.OfflineWebService.FailedToSyncCommentBecauseOfReviewDeleted + " " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                    return new { success = false, errorType = "ReviewDeleted", message = strErrorMessage };
                }

                if (reviewDTO.Status == "C")
                {
                    var strErrorMessage = Resources.OfflineWebService.FailedToSyncCommentBecauseOfReviewClosed;
                    log.Error("(Review ID : " + strErrorMessage + ") " + Resources.OfflineWebService.FailedToSyncCommentBecauseOfReviewClosed + " " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                    return new { success = false, errorType = "ReviewClosed", message = strErrorMessage };
                }

                if (reviewDTO.Status == "T")
                {
                    var strErrorMessage = Resources.OfflineWebService.FailedToSyncCommentBecauseOfReviewCompleted;
                    log.Error("(Review ID : " + strErrorMessage + ") " + Resources.OfflineWebService.FailedToSyncCommentBecauseOfReviewCompleted + " " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                    return new { success = false, errorType = "ReviewCompleted", message = strErrorMessage };
                }

                if (GetBsInterface().GetDocument(loginContext, DocumentId, ReviewId) == null)
                {
                    var strErrorMessage = Resources.OfflineWebService.FailedToSyncCommentBecauseOfDocumentDeleted;
                    log.Error("(Document ID : " + strErrorMessage + ") " + Resources.OfflineWebService.FailedToSyncCommentBecauseOfDocumentDeleted + " " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                    return new { success = false, errorType = "DocumentDeleted", message = strErrorMessage };
                }

                if (GetBsInterface().IsReviewWithObsoleteDocumentServerVersion(loginContext, ReviewId))
                {
                    log.Error("(Document ID : " + Resources.LoadDocument.ExMsgOldDocumentNotSupported + ") " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                    return new { success = false, errorType = "DocumentNotSupported", message = Resources.LoadDocument.ExMsgOldDocumentNotSupported };
                }
                //---------- End Validation For Deleted Review, Document And Document-Review ----------

                for (int i = 0; i < OfflineComment.Count; i++)
                {
                    //---------- Parsing JavaScript Object To C# Object ----------
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    // Each client object becomes a dictionary; TryGetValue leaves absent keys
                    // null, so a missing field becomes a null property through the ?.ToString()
                    // calls below.
                    var dict = js.ConvertToType<Dictionary<string, object>>(OfflineComment[i]);
                    dict.TryGetValue("InstanceId", out var InstanceId);
                    dict.TryGetValue("ParagraphId", out var ParagraphId);
                    dict.TryGetValue("CommentId", out var CommentId);
                    dict.TryGetValue("Status", out var Status);
                    dict.TryGetValue("CategoryText", out var CategoryText);
                    dict.TryGetValue("CommentText", out var CommentText);
                    dict.TryGetValue("ChangeText", out var ChangeText);
                    dict.TryGetValue("OriginalText", out var OriginalText);

                    CommentDTO commentDTO = new CommentDTO();
                    commentDTO.CommentText = string.Empty;
                    commentDTO.ParagraphText = string.Empty;
                    commentDTO.ReviewId = ReviewId;
                    commentDTO.SubjectId = loginContext.SubjectId;
                    commentDTO.DocumentId = DocumentId;
                    commentDTO.ParagraphId = ParagraphId?.ToString();
                    commentDTO.Status = Status?.ToString();
                    commentDTO.CategoryText = CategoryText?.ToString();
                    // Client line breaks are widened to CRLF, so "a\nb" is stored as "a\r\nb".
                    commentDTO.CommentText = CommentText?.ToString()?.Replace("\n", "\r\n");

                    // A null or absent ChangeText marks a plain comment with no paragraph edit.
                    // Otherwise OriginalText must be present too, since OriginalText.ToString()
                    // throws on null.
                    if (ChangeText == null)
                    {
                        commentDTO.OriginalText = null;
                        commentDTO.ParagraphText = null;
                    }
                    else
                    {
                        // The original is normalized first because FixNonEditableContent and
                        // FixBookmarks below compare the change against this converted original
                        // rather than the raw client HTML.
                        var strOriginalText = OriginalText.ToString();
                        strOriginalText = HtmlUtils.FixParagraphsStructure(strOriginalText, nbspReplacementEntity);
                        strOriginalText = HtmlUtils.RemoveComment(strOriginalText);
                        strOriginalText = HtmlUtils.ConvertToTinyMCEFormat(strOriginalText);
                        strOriginalText = HtmlUtils.TinyMCENbspConversion(strOriginalText, nbspReplacementEntity, true);
                        commentDTO.OriginalText = strOriginalText;

                        // Gets the same structure and comment cleanup as the original; then
                        // non-editable parts and bookmarks are reconciled with the normalized
                        // original and running ids are cleaned before the final TinyMCE
                        // conversion.
                        var strChangeText = ChangeText.ToString();
                        strChangeText = HtmlUtils.FixParagraphsStructure(strChangeText, nbspReplacementEntity);
                        strChangeText = HtmlUtils.RemoveComment(strChangeText);
                        strChangeText = HtmlUtils.FixNonEditableContent(strChangeText, strOriginalText);
                        strChangeText = HtmlUtils.CleanupRunningId(strChangeText);
                        strChangeText = HtmlUtils.FixBookmarks(strChangeText, strOriginalText);
                        strChangeText = HtmlUtils.ConvertToTinyMCEFormat(strChangeText);
                        commentDTO.ParagraphText = strChangeText;                       
                    }

                    // Type "P" is used only when edited text exists and differs from the
                    // normalized original. If both normalize to the same HTML, the entry is saved
                    // as "C" while still carrying ParagraphText.
                    if (commentDTO.ParagraphText == null)
                        commentDTO.CommentType = "C";
                    else if (commentDTO.OriginalText != commentDTO.ParagraphText)
                        commentDTO.CommentType = "P";
                    else
                        commentDTO.CommentType = "C";

                    // Server local time, taken separately for each comment as it is built.
                    commentDTO.UpdateDate = DateTime.Now;
                    commentDTOs.Add(commentDTO);
                }

                bool retSave = false;
                // An empty upload skips validation and counts as saved, so participant status,
                // summary and watch can still be synced without comments.
                if (commentDTOs.Count > 0)
                {
                    // The whole batch is validated before any save, so one failing comment rejects
                    // all of them. A validation value other than those tested here leaves retSave
                    // false and ends in the generic failure below.
                    OfflineReviewCommentSyncError commentValidationError = GetBsInterface().ValidateComment(loginContext, commentDTOs);
                    if (commentValidationError == OfflineReviewCommentSyncError.NONE)
                    {
                        retSave = GetBsInterface().SaveComment(loginContext, commentDTOs);
                    }
                    else if (commentValidationError == OfflineReviewCommentSyncError.PARAGRAPH_ID_NOT_FOUND)
                    {
                        var strErrorMessage = Resources.OfflineWebService.FailedToSyncCommentBecauseOfCommentParagraphIdMissing;
                        log.Error("(Document ID : " + strErrorMessage + ") " + Resources.OfflineWebService.FailedToSyncCommentBecauseOfCommentParagraphIdMissing + " " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                        return new { success = false, errorType = OfflineReviewCommentSyncError.PARAGRAPH_ID_NOT_FOUND.ToString(), message = strErrorMessage };
                    }
                    else if (commentValidationError == OfflineReviewCommentSyncError.EDITZONE_ERROR || commentValidationError == OfflineReviewCommentSyncError.REVIEWZONE_ERROR)
                    {
                        var strErrorMessage = Resources.OfflineWebService.FailedToSyncCommentBecauseOfEditZoneAndReviewZoneError;
                        log.Error("(Document ID : " + strErrorMessage + ") " + Resources.OfflineWebService.FailedToSyncCommentBecauseOfEditZoneAndReviewZoneError + " " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                        return new { success = false, errorType = "Error", message = strErrorMessage };
                    }
                }
                else
                {
                    retSave = true;
                }

                // Reached when the save returns false or the validation result matched none of the
                // branches above.
                if (!retSave)
                {
                    log.Error(Resources.OfflineWebService.FailedToSyncComment + " " + Resources.OfflineWebService.ErrorMessage + " Success value = 0");
                    return new { success = false, errorType = "Error", message = Resources.OfflineWebService.FailedToSyncComment };
                }

                // Participant changes apply only when status or summary is non-empty; a null
                // argument also passes this test.
                if (ParticipantStatus != "" || ParticipantSummary != "")
                {
                    ParticipantDTO participantDTO = GetBsInterface().GetParticipant(loginContext, ReviewId, loginContext.SubjectId, false);

                    if (participantDTO != null)
                    {
                        // The supplied status is never applied while the stored participant status
                        // is "O".
                        if (ParticipantStatus != "" && participantDTO.Status != "O")
                        {
                            participantDTO.Status = ParticipantStatus;
                        }

                        // The literal text "undefined" keeps the stored summary; any other value,
                        // including the empty string, replaces it. Example: status "X" with
                        // summary "" enters the block through the status and clears the summary.
                        if (ParticipantSummary != "undefined")
                        {
                            participantDTO.Summary = ParticipantSummary;
                        }

                        GetBsInterface().SaveParticipant(loginContext, participantDTO);

                        // The watch setting changes only when ParticipantWatch parses as an
                        // integer; "" or "abc" leave it as it is.
                        if (int.TryParse(ParticipantWatch, out int watchType))
                        {
                            SettingsDTO setDto = GetBsInterface().GetSettings(loginContext, "Participant", participantDTO.ObjectId, "Watch", true);
                            setDto.IntParam1 = watchType;
                            GetBsInterface().SaveSettings(loginContext, setDto);
                        }
                    }
                }



                // After Offline Sync completed will remove offlinereviewids out from session.
                if (!boolUploadAndKeep)
                {
                    // Empty defaults let the pruning below run when the context holds no lists
                    // yet.
                    List<string> offlineWebReviewIds = new List<string>();
                    List<DownloadedReviewDTO> offlineWebReviewDTOs = new List<DownloadedReviewDTO>();
                    if (loginContext.OfflineWebReviewIds != null)
                    {
                        // The stored values must be these exact list types, or the cast throws
                        // InvalidCastException.
                        offlineWebReviewIds = (List<string>)loginContext.OfflineWebReviewIds;
                    }
                    if (loginContext.OfflineWebReviewDTOs != null)
                    {
                        offlineWebReviewDTOs = (List<DownloadedReviewDTO>)loginContext.OfflineWebReviewDTOs;
                    }

                    // Copies are edited so entries can be removed while the originals are being
                    // enumerated.
                    List<string> newofflineWebReviewIds = new List<string>(offlineWebReviewIds);
                    List<DownloadedReviewDTO> newofflineWebReviewDTOs = new List<DownloadedReviewDTO>(offlineWebReviewDTOs);
                    List<string> listReviewIdsSynced = new List<string>();
                    foreach (var OfflineWebReviewId in offlineWebReviewIds)
                    {
                        // Each entry is comma-separated with the review id first, so "42,..."
                        // matches when ReviewId is 42. A non-numeric first part makes
                        // Convert.ToInt32 throw.
                        var OfflineWebReviewIdArray = OfflineWebReviewId.Split(',');
                        if (Convert.ToInt32(OfflineWebReviewIdArray[0]) == ReviewId)
                        {
                            // SingleOrDefault returns null when no cached DTO has this review id,
                            // and Remove(null) then removes nothing; it throws if two DTOs share
                            // the id.
                            DownloadedReviewDTO downloadedReviewDTOInIdList = offlineWebReviewDTOs.SingleOrDefault(obj => obj.ReviewId == ReviewId);
                            newofflineWebReviewIds.Remove(OfflineWebReviewId);
                            newofflineWebReviewDTOs.Remove(downloadedReviewDTOInIdList);
                            if (!listReviewIdsSynced.Contains(ReviewId.ToString()))
                            {
                                listReviewIdsSynced.Add(ReviewId.ToString());
                            }
                        }
                    }
                    // Writing the edited copies back is what removes the synced review from the
                    // context.
                    loginContext.OfflineWebReviewIds = newofflineWebReviewIds;
                    loginContext.OfflineWebReviewDTOs = newofflineWebReviewDTOs;
                }

                // Refreshed on every run that gets this far, whether or not the review was kept,
                // as a 14-digit year-to-second string in invariant culture.
                loginContext.OfflineWebCacheTime = DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);

            }
            catch (TaraException ex)                
            {
                // A back-end error whose message contains the ObsoleteDocument code name is
                // returned with that code as errorType; other TaraExceptions become "Error".
                if(ex.Message.ToString().Contains(TaraUserExceptionCode.ObsoleteDocument.ToString()))
                {
                    log.Error(ex.Message.ToString() + " " + Resources.OfflineWebService.ErrorMessage + " " + ex.ToString());
                    return new { success = false, errorType = TaraUserExceptionCode.ObsoleteDocument.ToString(), message = ex.Message.ToString() };
                }  
                log.Error(ex.Message.ToString() + " " + Resources.OfflineWebService.ErrorMessage + " " + ex.ToString());
                return new { success = false, errorType = "Error", message = ex.Message.ToString() };
            }
            catch (HttpRequestValidationException)
            {
                // Request validation rejections are returned as INVALID_CHARACTERS with a
                // localized message and, unlike the other failures, are not logged.
                return new { success = false, errorType = "INVALID_CHARACTERS", message = Resources.ShowMarkup.JavascriptMsg3 };
            }
            // Reached only when no step above returned early.
            return new { success = true, message = string.Empty };

        }
    }

}
