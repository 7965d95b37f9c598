namespace Selnomex.Tara.VeevaVaultSystemConnectorWeb
{

    public partial class FileSelectorPopup
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Search;
        protected global::System.Web.UI.WebControls.Image ImgVaultIcon;
        protected global::System.Web.UI.WebControls.Label lblSearch;
        protected global::System.Web.UI.WebControls.DropDownList ddlView;
        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
        protected global::System.Web.UI.WebControls.DropDownList ddlDocumentType;
        protected global::System.Web.UI.WebControls.TextBox txtFilter;
        protected global::System.Web.UI.WebControls.Button cmd_Filter;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_customfilters1;
        protected global::System.Web.UI.WebControls.Label lblCustomFilter1;
        protected global::System.Web.UI.WebControls.DropDownList ddlCustomFilter1;
        protected global::System.Web.UI.WebControls.Label lblCustomFilter2;
        protected global::System.Web.UI.WebControls.DropDownList ddlCustomFilter2;
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_customfilters2;
        protected global::System.Web.UI.WebControls.Label lblCustomFilter3;
        protected global::System.Web.UI.WebControls.DropDownList ddlCustomFilter3;
        protected global::System.Web.UI.WebControls.Label lblCustomFilter4;
        protected global::System.Web.UI.WebControls.DropDownList ddlCustomFilter4;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_Results;
        protected global::System.Web.UI.WebControls.Label lblSearchView;
        protected global::System.Web.UI.WebControls.DropDownList ddlSearchItemsPerPage;
        protected global::System.Web.UI.WebControls.Button cmd_SearchPrev;
        protected global::System.Web.UI.WebControls.TextBox txt_PageNumber;
        protected global::System.Web.UI.WebControls.Label lblTotalPagesDisplayed;
        protected global::System.Web.UI.WebControls.Button cmd_SearchNext;
        protected global::System.Web.UI.WebControls.Label lblDocDisplaySummary;
        protected global::System.Web.UI.WebControls.Label lblDocTotalRows;
        protected global::System.Web.UI.WebControls.GridView grd_Documents;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbl_noRowsReturned;
        protected global::System.Web.UI.WebControls.Label lblCustomField1Title;
        protected global::System.Web.UI.WebControls.Label lblCustomField2Title;
        protected global::System.Web.UI.WebControls.Label lblCustomField3Title;
        protected global::System.Web.UI.WebControls.Label lblCustomField4Title;
        protected global::System.Web.UI.WebControls.Label Label31;
        protected global::System.Web.UI.WebControls.Label lbl_NoAction;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_docoptions;
        protected global::System.Web.UI.WebControls.Label lblVaultFileName;
        protected global::System.Web.UI.WebControls.TextBox txt_title;
        protected global::System.Web.UI.WebControls.Label lblUploadAction;
        protected global::System.Web.UI.WebControls.CheckBox chkUploadAction;
        protected global::System.Web.UI.WebControls.RadioButton rdo_NoToc;
        protected global::System.Web.UI.WebControls.RadioButton rdo_AllToc;
        protected global::System.Web.UI.WebControls.RadioButton rdo_LimitToc;
        protected global::System.Web.UI.WebControls.TextBox txt_TocLimit;
        protected global::System.Web.UI.WebControls.Literal lblreferencedocument;
        protected global::System.Web.UI.WebControls.DropDownList ddl_UploadDocType;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ul_selecteddoccontrols;
        protected global::System.Web.UI.WebControls.LinkButton cmd_OK;
        protected global::System.Web.UI.WebControls.LinkButton lnk_ClosePopup;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ul_maincontrols;
        protected global::System.Web.UI.WebControls.HyperLink lnk_Close;
    }
}
