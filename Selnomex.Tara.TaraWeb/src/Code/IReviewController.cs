namespace Selnomex.Tara.TaraWeb.Code
{
    /// <summary>
    /// What the markup tabs ask of the review being shown: which features are on and which tab
    /// is current.
    /// </summary>
    public interface IReviewController
    {
        bool IsEditInProgress(string paraId);
        bool EditingEnabled { get; }
        bool BookmarkEnabled { get; }
        bool ParagraphLevelNotification { get; }
        bool IsReviewZoneEnabled { get; }
        bool AllowStandardReviewFeatures { get; }
        ReviewController.TabMode CurrentTabMode { get; set; }
    }

    /// <summary>
    /// An object kept in a review's items that must be released when the review window closes.
    /// </summary>
    public interface ISessionDisposable
    {
        void Dispose();
    }

    /// <summary>
    /// Hooks an installation can plug into the review pages (Web.config Tara.Web.CallBackHandler):
    /// entering and leaving a review, and whether an author may act on a reviewer's comments.
    /// </summary>
    public interface ITaraWebCallBackHandler
    {
        /// <summary>A URL to send the browser to instead of the review, or null to go on.</summary>
        string EnterReview(BSInterface.LoginContext loginContext, ReviewController reviewController);
        void LeaveReview(BSInterface.LoginContext loginContext, ReviewController reviewController, string exitStatus);
        bool CheckAuthorRights(int reviewId, int authorSubjectId, int reviewerSubjectId);
    }
}
