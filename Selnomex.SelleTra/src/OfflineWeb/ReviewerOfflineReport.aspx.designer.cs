namespace Selnomex.SelleTra.OfflineWeb
{
    public partial class ReviewerOfflineReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlTitle title;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnInstanceId;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectId;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnReviewId;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnCompleted;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnInProgress;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnNotStarted;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnOffline;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnGeneralComment;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnProposedChangeBy;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentBy;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnOnDate;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnCategory;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentStatus;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentText;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnCommentType;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnOriginalText;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnParagraph;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnNoCommentToShow;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnOfflineReportForReview;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnReportGeneratedOn;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnSummary;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnStatus;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnComments;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnType;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnBullet;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnProposedChange;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnComment;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnRating;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnAccepted;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnClosed;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnOpen;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnWithdrawn;
        protected global::System.Web.UI.WebControls.LinkButton btnClose;
    }
}
