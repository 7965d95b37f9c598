namespace Selnomex.Tara.TaraWeb.Review
{
    public partial class Search
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::Selnomex.Tara.TaraWeb.CommonControls.PrintableWindowControls PrintableWindowControls1;
        protected global::System.Web.UI.WebControls.Label lblContextBasedSearch;
        protected global::System.Web.UI.WebControls.Label lblNoReview;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.HtmlControls.HtmlTable tblSearchOption;
        protected global::System.Web.UI.WebControls.Label lblDocument;
        protected global::System.Web.UI.WebControls.CheckBoxList cbl_Document;
        protected global::System.Web.UI.WebControls.Label lblKeyword;
        protected global::System.Web.UI.WebControls.TextBox txtKeyword;
        protected global::System.Web.UI.WebControls.Panel pnlSimpleHelpText;
        protected global::System.Web.UI.WebControls.Label lblSimpleHelpText;
        protected global::System.Web.UI.WebControls.CheckBox chkIncludeCommentOpenChanges;
        protected global::System.Web.UI.WebControls.Panel pnlAdvancedSearchLink;
        protected global::System.Web.UI.WebControls.LinkButton lnkAdvancedSearch;
        protected global::System.Web.UI.WebControls.Panel pnlAdvancedSearchOption;
        protected global::System.Web.UI.WebControls.CheckBox chkCaseSensitive;
        protected global::System.Web.UI.WebControls.CheckBox chkAccentSensitive;
        protected global::System.Web.UI.WebControls.CheckBox chkRegularExpression;
        protected global::System.Web.UI.WebControls.Panel pnlMoreOptionsHelpText;
        protected global::System.Web.UI.WebControls.Label lblMoreOptionsHelpText;
        protected global::System.Web.UI.WebControls.LinkButton btnReturnToDefault;
        protected global::System.Web.UI.UpdateProgress updateProgress;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Tbl_Buttons;
        protected global::System.Web.UI.WebControls.LinkButton btnSearch;
        protected global::System.Web.UI.WebControls.Repeater rptDocument;
    }
}
