/*
 * Builds the comment query parameters and the tracked-change selection used when rendering a Word
 * document as HTML, both derived from one set of render parameters. The constructor must store
 * RenderParams first, because the two builders and the mode properties read it; it then creates
 * default comment parameters, overwrites them with the filters from the render parameters, and
 * finally builds the selection. The tracked-change mode is a one-letter code: "O" means open and
 * "A" means accepted, and any other value, including null, leaves tracked changes off.
 */
using Selnomex.Tara.BSInterface.DTOs;
using Selnomex.Tara.Shared.FileFormats.MSWord;
using System;

namespace Selnomex.Tara.BusinessServices.DocumentRendering.DocumentStructure.MsWord {
    public class WordCustomFilter {
        public DocumentHtmlRenderingParamsDTO RenderParams { get; private set; }

        public ListCommentParamsDTO CommentParams { get; private set; }

        public WordCustomSelection WordCustomSelection { get; private set; }

        public bool ShowTrackedChanges {
            get {
                return IsOpenTrackedChangeMode || IsAcceptedTrackedChangeMode;
            }
        }

        public bool IsOpenTrackedChangeMode {
            get {
                return string.Equals(RenderParams.TrackedChangeMode, "O");
            }
        }

        public bool IsAcceptedTrackedChangeMode {
            get {
                return string.Equals(RenderParams.TrackedChangeMode, "A");
            }
        }

        public WordCustomFilter(DocumentHtmlRenderingParamsDTO renderParams, int loginContextSubjectId, bool isAgreeDisagreeEnabled) {
            // This must be set before the calls below, which read RenderParams directly and
            // through IsOpenTrackedChangeMode and IsAcceptedTrackedChangeMode.
            RenderParams = renderParams;
            CommentParams = CreateDefaultListCommentParamsDTO(loginContextSubjectId, isAgreeDisagreeEnabled, renderParams.ModificationCount);
            // ApplyFilters runs after the defaults, so any value it assigns wins over the one set
            // in CreateDefaultListCommentParamsDTO.
            ApplyFilters(CommentParams, RenderParams);
            WordCustomSelection = CreateDefaultWordCustomSelection();
        }
        private WordCustomSelection CreateDefaultWordCustomSelection() {
            WordCustomSelection wordCustomSelection = new WordCustomSelection();
            wordCustomSelection.AcceptedAsTracked = IsAcceptedTrackedChangeMode;
            wordCustomSelection.SelectedCommentIdsForTrackChangeRendering = RenderParams.SelectedCommentIdsForTrackChangeRendering;

            return wordCustomSelection;
        }

        private ListCommentParamsDTO CreateDefaultListCommentParamsDTO(int loginContextSubjectId, bool isAgreeDisagreeEnabled, int modificationCount) {
            ListCommentParamsDTO ret = new ListCommentParamsDTO();
            ret.DocumentId = (int)RenderParams.DocumentId;
            ret.ReviewId = RenderParams.ReviewId;
            ret.ShowOpenTrackChanges = IsOpenTrackedChangeMode;
            // These defaults survive only when renderParams.CommentTypes is null, and the Status
            // default set below is always replaced by ApplyFilters.
            ret.CommentTypes = new string[] { "P", "C" };
            ret.Status = new string[] { "O", "A" };
            ret.IncludeCommentLikeCount = isAgreeDisagreeEnabled;
            ret.LoginContextSubjectId = loginContextSubjectId;
            ret.ModificationCount = modificationCount;
            return ret;
        }

        private void ApplyFilters(ListCommentParamsDTO commentParams, DocumentHtmlRenderingParamsDTO renderParams) {
            if (renderParams.CommentTypes != null) {
                commentParams.CommentTypes = renderParams.CommentTypes;
            }

            // When IsStatusNull is true, Status becomes an empty array. Otherwise the render value
            // is copied as is, even if that value is null.
            if (renderParams.IsStatusNull) {
                commentParams.Status = new string[] { };
            } else {
                commentParams.Status = renderParams.Status;
            }

            if (renderParams.IsCommentCategoryNull) {
                commentParams.CommentCategories = new string[] { };
            } else {
                commentParams.CommentCategories = renderParams.CommentCategories;
                if (commentParams.CommentCategories != null) { //Set empty string instead of null for English language.
                    // The array is shared with renderParams, so replacing entries here also
                    // changes the caller's array; for example, {null, "X"} becomes {"", "X"} in
                    // both.
                    for (int i = 0; i < commentParams.CommentCategories.Length; i++) {
                        if (commentParams.CommentCategories[i] == null) {
                            commentParams.CommentCategories[i] = string.Empty;
                        }
                    }
                }
            }

            // The remaining filters are copied without defaults or checks.
            commentParams.SubjectIds = renderParams.SubjectIds;
            commentParams.ReplySubjectIds = renderParams.ReplySubjectIds;
            commentParams.ExcludeGeneralComments = renderParams.ExcludeGeneralComments;
            commentParams.GeneralCommentsOnly = renderParams.GeneralCommentsOnly;
            commentParams.UpdateDate = renderParams.UpdateDate;
        }
    }
}
