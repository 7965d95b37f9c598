namespace Selnomex.SelleTra.OfflineWeb
{
    public partial class ErrorReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnInstanceId;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectId;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnSubjectName;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnClearCache;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnErrorReportForReview;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden hdnErrorReportForDocument;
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
        protected global::System.Web.UI.WebControls.Label lblClearAllCache;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor btnClose;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Label lblNoError;
        protected global::System.Web.UI.WebControls.Label lblInstruction;
    }
}
