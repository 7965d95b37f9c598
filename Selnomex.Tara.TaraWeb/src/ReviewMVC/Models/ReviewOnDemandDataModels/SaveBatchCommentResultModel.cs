/*
 * Result of a batch comment save, reporting saved comments, added and accepted counts, the comment
 * that caused an error and those skipped.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class SaveBatchCommentResultModel : GeneralSaveResultModel<ActiveCommentModel>
    {
        /// <summary>
        /// Always passes null as the base Entity; the outcome lives in the properties set here
        /// instead.
        /// </summary>
        public SaveBatchCommentResultModel(bool success, CommentModel[] savedComments, int addedCount, int acceptedCount,
                                           ActiveCommentModel errorComment, ActiveCommentModel[] skippedComments, string message = null) : base(success, null, message)
        {
            SavedComments = savedComments;
            ErrorComment = errorComment;
            SkippedComments = skippedComments;
            AddedCount = addedCount;
            AcceptedCount = acceptedCount;
        }

        public ActiveCommentModel ErrorComment { get; set; }

        public ActiveCommentModel[] SkippedComments { get; set; }

        public CommentModel[] SavedComments { get; set; }

        public int AddedCount { get; set; }

        public int AcceptedCount { get; set; }
    }
}
