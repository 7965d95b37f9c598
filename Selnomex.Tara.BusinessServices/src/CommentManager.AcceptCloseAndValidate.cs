/*
 * Implements three operations on a review document's comments. GetCountForAcceptCloseAll previews
 * a bulk accept or close without saving: it takes the filtered open top-level comments and, for
 * propose-change comments, runs a trial merge against the other open comments in the same
 * paragraph to count which would conflict. AcceptCloseAll applies the reference comment's status,
 * category and reconcile text to each such comment through SaveComment, and counts successes,
 * validation conflicts and other errors. When the document format supports collaborative editing,
 * both first drop paragraphs whose zone permission set lacks author permission, unless it allows
 * an owner override and the caller owns the review. ValidateComment checks a batch of offline
 * comments against the document's paragraph map, active edit ranges and zone roles, and returns
 * the first error it finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Collections;
using System.Globalization;
using log4net;
using log4net.Config;
using Selnomex.Tara.Shared;
using Selnomex.Tara.Common;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure;
using Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using static Selnomex.Tara.BSInterface.Configs;
using PermissionSet = Selnomex.Tara.Shared.PermissionSet;

namespace Selnomex.Tara.BusinessServices
{
    /// <summary>
    /// Comment Manager
    /// </summary>
    public partial class CommentManager : ICommentManager
    {
        /// <summary>
        /// Only counts; nothing is saved. lstCommentId is used just for its Count, so the result is
        /// how many comments AcceptCloseAll would be expected to accept or close, plus how many
        /// fail the trial merge.
        /// </summary>
        public AcceptCloseAllDTO GetCountForAcceptCloseAll(LoginContext loginContext, DocumentHtmlRenderingParamsDTO documentRenderingParam, CommentDTO referenceCommentDto)
        {       
            #region Local Variables

            int conflictCommentCount = 0;
            List<int> lstCommentId = new List<int>();

            #endregion

            #region Compute Conflicting Comments

            int documentId = documentRenderingParam.DocumentId.Value;
            DocumentDTO document = _bsMgr.GetDocument(loginContext, documentId, documentRenderingParam.ReviewId);
            bool supportsRichTextEditing = _bsMgr.FileFormatManager.FileFormatList.GetFormat(document.FormatName).SupportsRichTextEditing;
            string nbspReplacementEntity = _bsMgr.GetNBSPReplacementEntity(loginContext, document);
            // This flag feeds WordCustomFilter, whose CommentParams define which comments are
            // selected for the operation.
            bool isRejectEnabled = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, documentRenderingParam.ReviewId, "AllowAgreeDisagree");

            WordCustomFilter filter = new WordCustomFilter(documentRenderingParam, loginContext.SubjectId, isRejectEnabled);
            // Queries every open comment of the same review, document and modification count,
            // independent of the user's other filter settings, so each trial merge is checked
            // against all open comments in the paragraph, not only the selected ones.
            ListCommentParamsDTO openCommentParams = new ListCommentParamsDTO
            {
                ReviewId = filter.CommentParams.ReviewId,
                DocumentId = filter.CommentParams.DocumentId,
                Status = new[] { "O" },
                ModificationCount = filter.CommentParams.ModificationCount
            };

            //--- Group comments by paragraph ids.
            List<ParagraphCommentDetails> paraComments = GetParagraphCommentDetailsAsList(openCommentParams, null, null);
            // Paragraphs with no threads are skipped; each value maps ObjectId to the first
            // comment of each thread. ToDictionary throws if a paragraph id or an ObjectId within
            // a paragraph repeats.
            Dictionary<string, Dictionary<int, Comment>> openCommentsByParaId = paraComments.Where(p => p.Comments.Count > 0).ToDictionary(
                p => p.ParagraphId,     //--- Key
                p => p.Comments.Select(c => c.FirstOrDefault()).Where(c => c != null).ToDictionary(c => c.ObjectId)    //--- Value
            );

            //--- Check for combination conflicts against every single open comment.
            List<ParagraphCommentDetails> selectedParaComments = GetParagraphCommentDetailsAsList(filter.CommentParams, null, null);
            // The default set is the fallback that SharedUtils.GetZonePermissionSet uses for
            // paragraphs that have no entry in the per-paragraph dictionary.
            PermissionSet defaultPermissionSet = _bsMgr.ZoneManager.GetDefaultZonePermissionSet(null, loginContext.SubjectId, documentRenderingParam.ReviewId);
            Dictionary<string, PermissionSet> paraIdZonePermissionSet = _bsMgr.ZoneManager.GetParagraphZonePermissionSets(null, loginContext.SubjectId, 
                documentRenderingParam.ReviewId, documentId, document.ModificationCount, defaultPermissionSet);

            bool treatEachProposeChangeUnique = _bsMgr.ReviewManager.TreatEachProposeChangeUnique(loginContext, documentId);
            bool supportsCollaborativeEditing = _bsMgr.FileFormatManager.GetFormat(document.FormatName).SupportsCollaborativeEditing;

            // Without collaborative editing no permission filtering happens and every selected
            // paragraph is processed.
            if (supportsCollaborativeEditing)
            {
                bool isReviewOwner = _bsMgr.ReviewManager.IsReviewOwner(documentRenderingParam.ReviewId, loginContext.SubjectId);

                selectedParaComments = SharedUtils.FilterByZonePermissionSet(selectedParaComments,
                    p => p.HasAuthorPermission || (p.AllowOwnerOverrideAuthorPermission && isReviewOwner),
                    p => SharedUtils.GetZonePermissionSet(p.ParagraphId, defaultPermissionSet, paraIdZonePermissionSet))
                    .ToList();
            }

            foreach (ParagraphCommentDetails selectedPara in selectedParaComments)
            {
                // Only the first comment of each thread is examined; replies are never counted
                // separately.
                foreach (Comment currentOpenComment in selectedPara.Comments.Select(thread => thread.First()))
                {
                    //--- Make sure it is a comment and not iconic
                    if (currentOpenComment != null && currentOpenComment.ParentCommentId == 0 && currentOpenComment.Status == "O")
                    {
                        // Plain comments ("C"), reviews that treat each proposed change as unique,
                        // and a reject reference ("R") skip the merge test and are counted
                        // directly; every other type must merge cleanly first.
                        if (currentOpenComment.CommentType == "C" || treatEachProposeChangeUnique || referenceCommentDto.Status == "R")
                        {
                            lstCommentId.Add(currentOpenComment.ObjectId);
                        }
                        else
                        {
                            //--- Test all the comments in this paragraph against this open comment, the open comments can be conflicting with each other
                            //--- So we have to prioritize them accordingly.
                            Dictionary<int, Comment> otherOpenComments = openCommentsByParaId[currentOpenComment.ParagraphId];
                            // Filled by PerformNonConflictingMerge with comments it excluded while
                            // merging; the keys are read back below.
                            Dictionary<Comment, bool> openCommentsExcludes = new Dictionary<Comment, bool>();
                            // Clone results are handed to the merge rather than the dictionary
                            // entries themselves, so the shared per-paragraph dictionary changes
                            // only through the explicit updates below.
                            Result<int[]> result = PerformNonConflictingMerge(currentOpenComment.ObjectId, currentOpenComment.ParagraphText, 
                                otherOpenComments.Values.Select(c => c.Clone()).Cast<Comment>().ToArray(), openCommentsExcludes, supportsRichTextEditing, nbspReplacementEntity);

                            // On success the comment is removed from its paragraph's dictionary
                            // and the excluded comments replace their entries, so later trials in
                            // the same paragraph merge against the updated state. Example: with
                            // open comments 5, 7 and 9, if 5 merges, the trial for 7 runs against
                            // 7 and 9 only.
                            if (result.Success && currentOpenComment.Status == "O")
                            {
                                lstCommentId.Add(currentOpenComment.ObjectId);
                                otherOpenComments.Remove(currentOpenComment.ObjectId);
                                foreach (Comment excludedComment in openCommentsExcludes.Keys)
                                {
                                    if (otherOpenComments.ContainsKey(excludedComment.ObjectId))
                                        otherOpenComments[excludedComment.ObjectId] = excludedComment;
                                }
                            }
                            else if (!result.Success && currentOpenComment.Status == "O")
                            {
                                // A failed trial only increments the conflict count; the
                                // dictionary is left unchanged, so the failed comment still takes
                                // part in later trials.
                                conflictCommentCount++;
                            }
                        }

                    }
                }
            }
            #endregion

            return new AcceptCloseAllDTO
            {
                AcceptedClosedCount = lstCommentId.Count,
                ConflictingCount = conflictCommentCount
            };
        }

        /// <summary>
        /// Unlike the preview, this loads only the filtered comments and performs no trial merge;
        /// conflicts surface as validation exceptions thrown by SaveComment.
        /// </summary>
        public AcceptCloseAllDTO AcceptCloseAll(LoginContext loginContext, DocumentHtmlRenderingParamsDTO documentRenderingParam, CommentDTO referenceCommentDto)
        {
            int conflictCommentCount = 0;
            int errorCount = 0;

            #region Accept or Close

            List<int> lstCommentId = new List<int>();
            HashSet<string> affectedParaIds = new HashSet<string>();
            bool isRejectEnabled = _bsMgr.IsPermittedByConfiguration(loginContext, ObjectType.REVIEW, documentRenderingParam.ReviewId, "AllowAgreeDisagree");

            WordCustomFilter filter = new WordCustomFilter(documentRenderingParam, loginContext.SubjectId, isRejectEnabled);
            ParagraphCommentDetailsDTO[] paraComments = GetParagraphCommentDetails(loginContext, filter.CommentParams, null);
            int documentId = documentRenderingParam.DocumentId.Value;
            DocumentDTO document = _bsMgr.GetDocument(loginContext, documentId, documentRenderingParam.ReviewId);
            PermissionSet defaultPermissionSet = _bsMgr.ZoneManager.GetDefaultZonePermissionSet(null, loginContext.SubjectId, documentRenderingParam.ReviewId);
            Dictionary<string, PermissionSet> paraIdZonePermissionSet = _bsMgr.ZoneManager.GetParagraphZonePermissionSets(null, loginContext.SubjectId, 
                documentRenderingParam.ReviewId, documentId, document.ModificationCount, defaultPermissionSet);
            bool supportsCollaborativeEditing = _bsMgr.FileFormatManager.GetFormat(document.FormatName).SupportsCollaborativeEditing;

            if (supportsCollaborativeEditing) 
            {
                bool isReviewOwner = _bsMgr.ReviewManager.IsReviewOwner(documentRenderingParam.ReviewId, loginContext.SubjectId);

                //--- We need to filter paragraphs that are only with AuthorPermission. This method will skip
                //--- any paragraphs that does not have Author permission.
                paraComments = SharedUtils.FilterByZonePermissionSet(paraComments,
                    p => p.HasAuthorPermission || (p.AllowOwnerOverrideAuthorPermission && isReviewOwner),
                    p => SharedUtils.GetZonePermissionSet(p.ParagraphId, defaultPermissionSet, paraIdZonePermissionSet))
                    .ToArray();
            }

            foreach (ParagraphCommentDetailsDTO para in paraComments)
            {
                foreach (CommentDTO currentOpenComment in para.Comments.Select(thread => thread.First()))
                {
                    // Same selection as the preview: the first comment of each thread, top-level
                    // only, and only if still open.
                    if (currentOpenComment != null && currentOpenComment.ParentCommentId == 0 && IsOpen(currentOpenComment.Status))
                    {
                        try
                        {
                            // The comment's own category is kept in ReviewerCategoryText before it
                            // may be overwritten; a null reference category leaves the comment's
                            // category unchanged.
                            currentOpenComment.ReviewerCategoryText = currentOpenComment.CategoryText;
                            if (referenceCommentDto.CategoryText != null)
                            {
                                currentOpenComment.CategoryText = referenceCommentDto.CategoryText;
                            }
                            currentOpenComment.ReconcileText = referenceCommentDto.ReconcileText;
                            // Every processed comment takes the reference status; "R" marks the
                            // save as a reject.
                            currentOpenComment.Status = referenceCommentDto.Status;

                            bool isReject = (currentOpenComment.Status == "R");

                            SaveComment(loginContext, currentOpenComment, isReject, true);

                            // Recorded only after SaveComment returns, so a failed save adds
                            // neither to the accepted count nor to the affected paragraphs.
                            lstCommentId.Add(currentOpenComment.ObjectId);

                            if (!affectedParaIds.Contains(currentOpenComment.ParagraphId))
                            {
                                // Each affected paragraph id is reported once, however many of its
                                // comments were saved.
                                affectedParaIds.Add(currentOpenComment.ParagraphId);
                            }
                        }
                        catch (TaraUserException vex)
                        {
                            // A validation error counts as a conflict; any other exception counts
                            // as an error. In both cases the loop moves on to the next comment,
                            // and comments already saved stay saved.
                            if (vex.ExceptionCode == TaraUserExceptionCode.CommentValidationError)
                            {
                                conflictCommentCount++;
                            }
                            else
                            {
                                errorCount++;
                            }
                        }
                        catch
                        {
                            errorCount++;
                        }
                    }
                }
            }

            // The three counts are disjoint: each eligible comment ends up accepted, conflicting
            // or errored.
            return new AcceptCloseAllDTO()
            {
                AcceptedClosedCount = lstCommentId.Count,
                ConflictingCount = conflictCommentCount,
                ErrorCount = errorCount,
                AffectedParagraphIds = affectedParaIds.ToArray()
            };

            #endregion
        }

        /// <summary>
        /// Review and document ids come from the first comment, so every comment in the list is
        /// taken to belong to that document; an empty list throws at index 0.
        /// </summary>
        public OfflineReviewCommentSyncError ValidateComment(LoginContext loginContext, List<CommentDTO> lstCommentDto)
        {
            int reviewid = lstCommentDto[0].ReviewId;
            int documentId = lstCommentDto[0].DocumentId;
            List<string> lstParaId = new List<string>();
            Stream inputStream = null;
            XmlReader reader = null;

            //To check whether the comment can be edited 
            ListEditDTO editdto = new ListEditDTO();
            editdto.ReviewId = reviewid;
            editdto.DocumentId = documentId;
            editdto.IncludeSubjectDto = false;
            editdto.IsEditInWordEnabled = true;
            editdto.NotIncludeCompletedEdit = true;
            // Lists uncompleted edits that have edit-in-Word enabled; their paragraph ranges
            // become edit restrictions below.
            EditDTO[] edtDTO = _bsMgr.ListEdits(loginContext, editdto);

            ArrayList arrLstParaId = new ArrayList();
            foreach (EditDTO dto in edtDTO)
            {
                string[] res = _bsMgr.GetExistingRange(loginContext, documentId, dto);
                if (res != null)
                {
                    for (int counter = 0; counter < res.Length; counter++)
                    {
                        // Each paragraph in an edit's range is stored as
                        // "paragraphId|EditInWordStatus", so a lookup is a prefix match on the id
                        // followed by the bar.
                        arrLstParaId.Add(res[counter] + "|" + dto.EditInWordStatus);
                    }
                }
            }

            //To check for locked zone
            ListExtendedEditRoleDTO listdto = new ListExtendedEditRoleDTO
            {
                ReviewId = reviewid,
                DocumentId = documentId,
                IncludeSubjectDto = false,
                NotIncludeCompletedEdit = true,
                SubjectId = loginContext.SubjectId
            };
            // Lists the caller's uncompleted extended edit roles, which assign a zone role to a
            // range of paragraphs.
            ExtendedEditRoleDTO[] elDto = _bsMgr.ListExtendedEditRoles(loginContext, listdto);

            ArrayList lst = new ArrayList();
            foreach (ExtendedEditRoleDTO dto in elDto)
            {
                string[] res = _bsMgr.GetExistingRange(loginContext, documentId, dto.StartParagraphId, dto.EndParagraphId);
                if (res != null)
                {
                    for (int counter = 0; counter < res.Length; counter++)
                    {
                        // Stored as "paragraphId|ReviewZoneRole", searched the same way as the
                        // edit entries.
                        lst.Add(res[counter] + "|" + dto.ReviewZoneRole);
                    }
                }
            }

            try
            {
                DocumentDTO document = _bsMgr.GetDocument(loginContext, documentId, reviewid);
                // Reads the paragraph map for the document's current modification count to learn
                // which paragraph ids exist.
                inputStream = _bsMgr.FileStore.GetFile(documentId, "map", "1", document.ModificationCount);
                // With XmlResolver set to null, external resources referenced by the map are not
                // resolved.
                reader = new XmlTextReader(inputStream) { XmlResolver = null };
                reader.Read();

                // Walks every node; each paragraph element whose id matches at least one incoming
                // comment adds that id once, thanks to the break, so lstParaId ends up holding the
                // existing ids that comments refer to.
                while (!reader.EOF)
                {

                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name.Equals("paragraph"))
                        {
                            string paraId = reader.GetAttribute("paragraphId");
                            foreach (CommentDTO commentDTO in lstCommentDto)
                            {
                                if (commentDTO.ParagraphId == paraId)
                                {
                                    lstParaId.Add(commentDTO.ParagraphId);
                                    break;
                                }
                            }
                        }
                    }
                    reader.Read();
                }
            }
            finally
            {
                // Runs even when reading the map throws, so the reader and stream are released
                // before the exception propagates.
                if (reader != null)
                {
                    reader.Close();
                }

                Utils.CloseStreamSilent(inputStream);
            }

            #region Comment Validations

            // Loaded once for the loop; the participant's review-level zone role is the fallback
            // when a paragraph has no zone entry.
            ParticipantDTO participant = _bsMgr.GetParticipant(loginContext, reviewid, loginContext.SubjectId, false);
            ReviewDTO review = _bsMgr.GetReview(loginContext, reviewid);
            foreach (CommentDTO commentDTO in lstCommentDto)
            {
                int count = lstParaId.Where(c => c == commentDTO.ParagraphId).Count();
                string curParaId = commentDTO.ParagraphId;
                // Paragraph id "-1" is exempt from the existence check. The method returns on the
                // first comment that fails, so later comments are not examined.
                if (count == 0 && curParaId != "-1")
                {
                    return OfflineReviewCommentSyncError.PARAGRAPH_ID_NOT_FOUND;
                }

                string editRestriction = string.Empty;
                // Any matching edit entry sets editRestriction; the prefix includes the bar, so an
                // entry for "p12" never matches a comment on "p1".
                foreach (string currStr in arrLstParaId)
                {
                    // The id before the bar must match exactly; the first match in list order wins.
                    if (currStr.StartsWith(curParaId + "|", StringComparison.Ordinal))
                    {
                        string[] tempArr = currStr.Split('|');
                        editRestriction = tempArr[1];
                        break;
                    }
                }

                string zoneRestriction = string.Empty;
                bool recordExists = false;
                foreach (string currStr in lst)
                {
                    if (currStr.StartsWith(curParaId + "|", StringComparison.Ordinal))
                    {
                        string[] tempArr = currStr.Split('|');
                        zoneRestriction = tempArr[1];
                        recordExists = true;
                        break;
                    }
                }

                // With no per-paragraph zone entry, a non-owner falls back to the participant's
                // review-level role, while the review owner keeps an empty restriction.
                if (recordExists == false)
                {
                    if (!(review.OwnerId == loginContext.SubjectId))
                    {
                        if (participant.ReviewZoneRole != null)
                        {
                            zoneRestriction = participant.ReviewZoneRole;
                        }
                    }
                }

                // A zone role blocks the comment only when it is "hidden" or "viewer", compared
                // case-insensitively. When both checks fail, the edit error is reported rather
                // than the zone error.
                if (editRestriction != string.Empty || (zoneRestriction != string.Empty && (zoneRestriction.ToLower(CultureInfo.InvariantCulture) == "hidden" || zoneRestriction.ToLower(CultureInfo.InvariantCulture) == "viewer")))
                {
                    return editRestriction != string.Empty ? OfflineReviewCommentSyncError.EDITZONE_ERROR : OfflineReviewCommentSyncError.REVIEWZONE_ERROR;
                }
            }
            #endregion

            // Reached only when every comment has a known paragraph and no blocking edit or zone
            // restriction.
            return OfflineReviewCommentSyncError.NONE;

        }
    }
}
