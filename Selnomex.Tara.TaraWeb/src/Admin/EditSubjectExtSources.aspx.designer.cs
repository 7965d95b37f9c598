namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class EditSubjectExtSources
    {
        protected global::System.Web.UI.WebControls.Label lbl_ErrorMessage;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_currentAuth;

        protected global::System.Web.UI.WebControls.DataGrid grd_CurrentSubjectExtSources;

        protected global::System.Web.UI.HtmlControls.HtmlTable tbl_ExtSourceDetails;

        protected global::System.Web.UI.WebControls.HiddenField hid_SubjectExtSourceId;

        protected global::System.Web.UI.WebControls.Label lbl_ExtSource;

        protected global::System.Web.UI.WebControls.TextBox txt_UserName;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator reqval_UserName;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_DisplayExtIdentifier;

        protected global::System.Web.UI.WebControls.TextBox txt_ExtIdentifier;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator reqval_ExtIdentifier;

        protected global::System.Web.UI.WebControls.Image img_ExtIdentifierTips;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_DisplayNewPassword1;

        protected global::System.Web.UI.WebControls.TextBox txt_NewPassword1;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_DisplayNewPassword2;

        protected global::System.Web.UI.WebControls.CheckBox chk_Active;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_SearchByEmail;

        protected global::System.Web.UI.WebControls.DropDownList cbo_LoginSource;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow trSearch;

        protected global::System.Web.UI.WebControls.Label lbl_EmailAddress;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_users;

        protected global::System.Web.UI.WebControls.GridView gv_users;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_AddNewAuthSource;

        protected global::System.Web.UI.WebControls.LinkButton lnk_AddNewAuthSource;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_AddAuthentication;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Save;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Back;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_BackToAddAuth;

        protected global::System.Web.UI.WebControls.LinkButton cmd_BackToAddAuth;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Close;
    }
}
