/*
 * Save result for accepting a comment, adding a HasConflicts flag to SaveCommentResultModel.
 */
using Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewSharedDataModels;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Models.ReviewOnDemandDataModels
{
    public class AcceptCommentResultModel : SaveCommentResultModel
    {
        public bool HasConflicts { get; set; }

        /// <summary>
        /// Copies every value of an existing save result through the full constructor, mapping
        /// Entity to commentModels. HasConflicts and IsDataOutdated are not carried over and start
        /// false. The conflicting id array is the same instance, not a copy.
        /// </summary>
        public AcceptCommentResultModel(SaveCommentResultModel resultModel) :
                                this(resultModel.Success, resultModel.UpdatedParagraphId, resultModel.UpdatedParagraphContent,
                                    resultModel.LatestAcceptedParagraphContent, resultModel.ConflictingHeadCommentIds,
                                    resultModel.HasNativeChangesOrComments, resultModel.SavedCommentId, resultModel.Entity, resultModel.Message)
        {
        }

        /// <summary>
        /// Passes all arguments straight to the base constructor, so a null
        /// conflictingHeadCommentIds still becomes an empty array there.
        /// </summary>
        public AcceptCommentResultModel(bool success, string updatedParagraphId = null, string updatedParagraphContent = null,
                    string latestAcceptedParagraphContent = null, int[] conflictingHeadCommentIds = null, bool hasNativeChangesOrComments = false, int? savedCommentId = null,
                                                    CommentModel[] commentModels = null, string message = null) :
                    base(success, updatedParagraphId, updatedParagraphContent, latestAcceptedParagraphContent, conflictingHeadCommentIds, hasNativeChangesOrComments,
                                                                           savedCommentId, commentModels, message) { }
    }
}
