/*
 * Gathers the paragraphs and comments that go into a Word download. GetDownloadComments builds
 * list parameters from the markup request, the caller's subject ids, the optional edit and the
 * custom selection, then loads paragraph comment details. It clears the location of comments in
 * paragraphs the custom selection excludes. For feedback documents it then keeps only paragraphs
 * with comments and appends the result of a second, feedback-only query. The same parameter object
 * is used by every step; the feedback step changes three of its filters and restores them
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared.FileFormats.MSWord;

namespace Selnomex.Tara.BusinessServices.FileFormats.MSWord.Download
{
    public class WordDownloadCommentSelector
    {
        private readonly CommentManager _commentManager;

        private readonly Document _document;
        private readonly DocMarkUpParamsDTO _docMarkUpParamsDto;
        private readonly EditDTO _editDto;
        private readonly WordCustomSelection _wordCustomSelection;
        private readonly int[] _callerSubjectIds;

        public WordDownloadCommentSelector(CommentManager commentManager, Document document, DocMarkUpParamsDTO docMarkUpParamsDto, EditDTO editDto, WordCustomSelection wordCustomSelection, int[] callerSubjectIds)
        {
            _commentManager = commentManager;
            _document = document;
            _docMarkUpParamsDto = docMarkUpParamsDto;
            _editDto = editDto;
            _wordCustomSelection = wordCustomSelection;
            _callerSubjectIds = callerSubjectIds;
        }

        public List<CommentManager.ParagraphCommentDetails> GetDownloadComments()
        {
            // When the request carries a ListCommentParamsDTO, that object is changed in place
            // here and used for both queries.
            var commentsOptions = SetDownloadParameters();
            var paragraphs = _commentManager.GetParagraphCommentDetailsAsList(commentsOptions, null, null, false);
            // Runs before the feedback query, so comments appended by that query keep their
            // locations.
            ExcludePartialSelection(paragraphs);
            GetFeedbackParagraphComments(paragraphs, commentsOptions);
            return paragraphs;
        }

        private ListCommentParamsDTO SetDownloadParameters()
        {

            var docMarkUpParamsDto = _docMarkUpParamsDto.ListCommentParamsDTO ?? new ListCommentParamsDTO();

            docMarkUpParamsDto.DocumentId = _docMarkUpParamsDto.DocumentId;
            docMarkUpParamsDto.IncludeSubjectDto = true;
            docMarkUpParamsDto.ModificationCount = _docMarkUpParamsDto.ModificationCount;
            docMarkUpParamsDto.SubjectIds = _callerSubjectIds;
            // This is to extend the fix to include composite values/paragraph ids for comments on main editted paragraphs
            if (_docMarkUpParamsDto.ShowEditDownload && _editDto != null)
            {
                var editDTO = new ListEditDTO
                {
                    ObjectId = _editDto.ObjectId,
                    StartParagraphId = _editDto.StartParagraphId.IndexOf('V') != -1
                        ? _editDto.StartParagraphId.Substring(0, _editDto.StartParagraphId.IndexOf('V') - 1)
                        : _editDto.StartParagraphId,
                    EndParagraphId = _editDto.EndParagraphId.IndexOf('V') != -1
                        ? _editDto.EndParagraphId.Substring(0, _editDto.EndParagraphId.IndexOf('V') - 1)
                        : _editDto.EndParagraphId,
                    OriginalEndParagraphId = _editDto.EndParagraphId
                };
                docMarkUpParamsDto.ListEditDTO = editDTO;
            }

            docMarkUpParamsDto.IncludeOriginalTextForComments = false;
            docMarkUpParamsDto.UpdatePartialSelection = true;
            // Open tracked changes are shown only when accepted changes are not being rendered as
            // tracked.
            docMarkUpParamsDto.ShowOpenTrackChanges = !_wordCustomSelection.AcceptedAsTracked;
            docMarkUpParamsDto.IsDownloadCopy = true;
            docMarkUpParamsDto.CommentsOnly = _wordCustomSelection.CommentsOnly;
            return docMarkUpParamsDto;
        }
        private void GetFeedbackParagraphComments(List<CommentManager.ParagraphCommentDetails> paragraphs, ListCommentParamsDTO param)
        {
            // Only documents of type "FB" get the feedback handling; all others return the first
            // query unchanged.
            if (_document.DocumentType != "FB")
                return;

            // Paragraphs left with no comments are dropped before the feedback comments are
            // appended.
            paragraphs.RemoveAll(p => p.Comments.Count <= 0);

            //GetFeedbackCommentsOnly
            var status = param.Status;
            var types = param.CommentTypes;
            var categories = param.CommentCategories;
            // Clears the status and category filters and limits types to "B" and "R" for the
            // second query, whose last argument is true.
            param.Status = null;
            param.CommentTypes = new[] {"B", "R"};
            param.CommentCategories = null;

            paragraphs.AddRange(_commentManager.GetParagraphCommentDetailsAsList(param, null, null, true));

            // Puts the caller's filters back so the shared parameter object looks as it did before
            // this step.
            param.Status = status;
            param.CommentTypes = types;
            param.CommentCategories = categories;
        }
        private void ExcludePartialSelection(List<CommentManager.ParagraphCommentDetails> paragraphs)
        {
            if (_docMarkUpParamsDto.CustomSelection == null)
                return;

            var customSelection = new WordCustomSelection(_docMarkUpParamsDto.CustomSelection);
            var excludeParagraphIds = customSelection.GetExcludeParagraphIds();
            if (!excludeParagraphIds.Any())
                return;

            // All is used only to visit every comment: the inner lambda always returns true, so no
            // level stops early.
            paragraphs.All(p =>
                p.Comments.All(c =>
                    c.All(cc =>
                    {
                        // Comments in excluded paragraphs stay in the list, but their Location and
                        // EffectiveLocation become null.
                        cc.Location = excludeParagraphIds.Contains(cc.ParagraphId) ? null : cc.Location;
                        cc.EffectiveLocation = excludeParagraphIds.Contains(cc.ParagraphId)
                            ? null
                            : cc.EffectiveLocation;
                        return true;
                    })));
        }
    }
}
