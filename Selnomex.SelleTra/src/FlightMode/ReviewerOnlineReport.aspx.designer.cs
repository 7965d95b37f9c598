namespace Selnomex.SelleTra.FlightMode
{
    public partial class ReviewerOnlineReport
    {
        protected global::System.Web.UI.HtmlControls.HtmlTitle title;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.LinkButton btnClose;
        protected global::System.Web.UI.WebControls.Label lbl_ReportTitle;
        protected global::System.Web.UI.WebControls.Label lbl_ReviewTitle;
        protected global::System.Web.UI.WebControls.Label lbl_ReportGeneratedFor;
        protected global::System.Web.UI.WebControls.Label lbl_SubjectFullName;
        protected global::System.Web.UI.WebControls.Label lbl_GeneratedOn;
        protected global::System.Web.UI.WebControls.Label lbl_ReportDate;
        protected global::System.Web.UI.WebControls.Label lbl_SummaryTitle;
        protected global::System.Web.UI.WebControls.Label lbl_TitleLabel;
        protected global::System.Web.UI.WebControls.Literal lbl_Title;
        protected global::System.Web.UI.WebControls.Label lbl_Id;
        protected global::System.Web.UI.WebControls.Label lbl_ReviewId;
        protected global::System.Web.UI.WebControls.Label lbl_DescriptionLabel;
        protected global::System.Web.UI.WebControls.Literal lbl_Description;
        protected global::System.Web.UI.WebControls.Label lbl_StartDateLabel;
        protected global::System.Web.UI.WebControls.Literal lbl_StartDate;
        protected global::System.Web.UI.WebControls.Label lbl_EndDateLabel;
        protected global::System.Web.UI.WebControls.Literal lbl_EndDate;
        protected global::System.Web.UI.WebControls.Label lbl_ClosedOutDateLabel;
        protected global::System.Web.UI.WebControls.Literal lbl_ClosedOutDate;
        protected global::System.Web.UI.WebControls.Label lbl_CompletedDateLabel;
        protected global::System.Web.UI.WebControls.Literal lbl_CompletedDate;
        protected global::System.Web.UI.WebControls.Label lbl_StatusLabel;
        protected global::System.Web.UI.WebControls.Literal lbl_Status;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_TotalReviewTime;
        protected global::System.Web.UI.WebControls.Label lbl_TotalReviewTimeLabel;
        protected global::System.Web.UI.WebControls.Literal lit_TotalReviewTime;
        protected global::System.Web.UI.WebControls.Panel pnl_ReviewMetrics;
        protected global::System.Web.UI.WebControls.Label lbl_ReviewMetricsTitle;
        protected global::System.Web.UI.WebControls.Repeater rep_ReviewMetrics;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl paraType;
        protected global::System.Web.UI.WebControls.Label lbl_TypeLegend;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl paraStatus;
        protected global::System.Web.UI.WebControls.Label lbl_StatusLegend;
        protected global::System.Web.UI.WebControls.Repeater rep_Documents;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDocuments;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divDocumentsTitleBlock;
        protected global::System.Web.UI.WebControls.Literal litDocumentsTitleBlock;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl documentList;
    }
}
