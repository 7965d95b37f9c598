/*
 * Result of saving a comment. It holds the saved comments as the base Entity, along with the
 * paragraph that changed, its new and latest accepted content, conflicting head comment ids and
 * the saved comment id.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class SaveCommentResultModel : GeneralSaveResultModel<CommentModel[]>
    {
        /// <summary>
        /// These properties have private setters, so their values are fixed by the constructor.
        /// </summary>
        public string UpdatedParagraphId { get; private set; }

        public string UpdatedParagraphContent { get; private set; }

        public int[] ConflictingHeadCommentIds { get; private set; }

        public bool HasNativeChangesOrComments { get; private set; }

        public int? SavedCommentId { get; private set; }

        public string LatestAcceptedParagraphContent { get; private set; }

        public SaveCommentResultModel(bool success, string updatedParagraphId = null, string updatedParagraphContent = null,
                    string latestAcceptedParagraphContent = null, int[] conflictingHeadCommentIds = null, 
                                            bool hasNativeChangesOrComments = false, int? savedCommentId = null, 
                                                                CommentModel[] commentModels = null, string message = null) : base(success, commentModels, message) 
        {
            UpdatedParagraphId = updatedParagraphId;
            UpdatedParagraphContent = updatedParagraphContent;
            // Never left null: a missing argument becomes an empty array, so callers can check
            // Length without a null test.
            ConflictingHeadCommentIds = conflictingHeadCommentIds ?? new int[0];
            HasNativeChangesOrComments = hasNativeChangesOrComments;
            SavedCommentId = savedCommentId;
            LatestAcceptedParagraphContent = latestAcceptedParagraphContent;
        }
    }
}
