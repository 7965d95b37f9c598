/*
 * Fetches the comments to burn into a downloaded PDF and can rewrite them. GetDownloadComments
 * builds the list parameters, always turning subject details on and setting the caller's subject
 * ids, then asks the business manager for the paragraph comment details. When the custom selection
 * asks for clean comments, each thread is cut down to its first comment. That comment's author,
 * date and status are then overridden by the selection.
 */
using System;
using System.Linq;
using log4net;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared.FileFormats;

namespace Selnomex.Tara.BusinessServices.FileFormats.PDF.Download
{
    public class PdfDownloadCommentSelector : IPdfDownloadCommentSelector
    {
        private readonly BSManager _bsMgr;
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public PdfDownloadCommentSelector(BSManager bsMgr)
        {
            _bsMgr = bsMgr;
        }

        public ParagraphCommentDetailsDTO[] GetDownloadComments(LoginContext loginContext,
            int[] callerSubjectIds, DocMarkUpParamsDTO docMarkUpParamsDto)
        {
            var paramsDto = SetDownloadParameters(docMarkUpParamsDto, callerSubjectIds);
            // The third argument is passed as null.
            var comments = _bsMgr.GetParagraphCommentDetails(loginContext, paramsDto, null);
            Log.Debug("PdfDownloadCommentSelector: Successfully get all the relevant comments");

            return PrepareCommentsBasedOnCustomSelection(docMarkUpParamsDto, comments);
        }

        private static ListCommentParamsDTO SetDownloadParameters(DocMarkUpParamsDTO docMarkUpParamsDto, int[] callerSubjectIds)
        {
            ListCommentParamsDTO paramsDto;
            // When no list parameters are supplied, defaults are used together with the caller
            // subject ids.
            if (docMarkUpParamsDto.ListCommentParamsDTO == null)
            {
                paramsDto = new ListCommentParamsDTO();
                paramsDto.IncludeSubjectDto = true;
                paramsDto.SubjectIds = callerSubjectIds;
            }
            else
            {
                // The supplied parameters object is changed in place, so the caller's DTO ends up
                // holding the new subject ids.
                paramsDto = docMarkUpParamsDto.ListCommentParamsDTO;
                paramsDto.IncludeSubjectDto = true;
                paramsDto.SubjectIds = callerSubjectIds;
            }

            return paramsDto;
        }

        private static ParagraphCommentDetailsDTO[] PrepareCommentsBasedOnCustomSelection(DocMarkUpParamsDTO docMarkUpParamsDto, ParagraphCommentDetailsDTO[] comments)
        {
            // Without a custom selection, a default PdfCustomSelection decides whether comments
            // are cleaned.
            var pdfCustomSelection = docMarkUpParamsDto.CustomSelection != null
               ? new PdfCustomSelection(docMarkUpParamsDto.CustomSelection)
               : new PdfCustomSelection();

            return pdfCustomSelection.CleanComments
                ? PrepareAsCleanComments(comments, pdfCustomSelection).ToArray()
                : comments;
        }

        private static System.Collections.Generic.IEnumerable<ParagraphCommentDetailsDTO> PrepareAsCleanComments(
            System.Collections.Generic.IEnumerable<ParagraphCommentDetailsDTO> comments, PdfCustomSelection pdfcs)
        {
            return comments.Select(p =>
            {
                p.Comments = p.Comments.Select(t =>
                {
                    // Only the first comment of each thread is kept; its replies are dropped.
                    var comment = t.First();
                    // A blank author leaves the comment's own author name in place.
                    if (!string.IsNullOrWhiteSpace(pdfcs.CommentAuthor))
                    {
                        comment.SubjectDTO.FullName = pdfcs.CommentAuthor;
                    }

                    // DateTime.MinValue stands for no date chosen, and the comment's own update
                    // date is kept.
                    if (pdfcs.CommentDate != DateTime.MinValue)
                    {
                        comment.UpdateDate = pdfcs.CommentDate;
                    }

                    // Every cleaned comment gets the same status and no children, since its
                    // replies are gone.
                    comment.Status = "O";
                    comment.HasChildren = false;

                    return new [] { comment };
                }).ToArray();
                return p;
            });
        }
    }
}
