namespace Selnomex.Tara.TaraWeb.Admin
{
    public partial class UserTypes
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lblTitle;

        protected global::System.Web.UI.WebControls.Label lbl_Error;

        protected global::System.Web.UI.WebControls.Panel pnl_Select;

        protected global::System.Web.UI.WebControls.Label lblCurrentUserTypes;

        protected global::System.Web.UI.WebControls.GridView gv_UserTypes;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_AddNew;

        protected global::System.Web.UI.WebControls.LinkButton cmd_AddNew;

        protected global::System.Web.UI.WebControls.Panel pnl_Edit;

        protected global::System.Web.UI.WebControls.Label lblEditUserType;

        protected global::System.Web.UI.WebControls.Label lbl_UserTypeTitle;

        protected global::System.Web.UI.WebControls.Label lbl_ExplainOnFeature;

        protected global::System.Web.UI.WebControls.Literal lit_GlobalSettings;

        protected global::System.Web.UI.WebControls.CheckBox chk_GL_USE_BOOKMARK;

        protected global::System.Web.UI.WebControls.CheckBox chk_GL_COMMENT_SELECTION;

        protected global::System.Web.UI.WebControls.CheckBox chk_GL_RECON_REPORT;

        protected global::System.Web.UI.WebControls.Literal lit_ControlPanel;

        protected global::System.Web.UI.WebControls.CheckBox chk_CP_SET_STATUS;

        protected global::System.Web.UI.WebControls.CheckBox chk_CP_DOWNLOAD_COPY;

        protected global::System.Web.UI.WebControls.CheckBox chk_CP_NOTIFY;

        protected global::System.Web.UI.WebControls.CheckBox chk_CP_SIMPLE_DELEGATE;

        protected global::System.Web.UI.WebControls.CheckBox chk_CP_SUMMARY_COMMENT;

        protected global::System.Web.UI.WebControls.CheckBox chk_CP_WATCH;

        protected global::System.Web.UI.WebControls.Literal lit_ReviewToolbar;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_NAVIGATION_PANE;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_NAV_MINIMISED;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_GENERAL_COMMENT;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_REVIEW_PROPERTIES;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_VIEW_ORIGINAL_DOCUMENT;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_PAGE_LAYOUT;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_USER_SETTING;

        protected global::System.Web.UI.WebControls.CheckBox chk_RT_TRACK_CHANGES;

        protected global::System.Web.UI.WebControls.Literal lit_CommentPane;

        protected global::System.Web.UI.WebControls.CheckBox chk_CMP_NOTIFY;

        protected global::System.Web.UI.WebControls.CheckBox chk_CMP_SIMPLIFY;

        protected global::System.Web.UI.WebControls.CheckBox chk_CMP_TINYMCE_BUTTON;

        protected global::System.Web.UI.WebControls.Literal lit_UserSettings;

        protected global::System.Web.UI.WebControls.CheckBox chk_US_CHANGE_OWN_USER_TYPE;

        protected global::System.Web.UI.WebControls.Literal lit_HelpURL;

        protected global::System.Web.UI.WebControls.TextBox txt_edit_helpUrl;

        protected global::System.Web.UI.WebControls.Label lbl_SelectAll;

        protected global::System.Web.UI.WebControls.Label lbl_SelectNone;

        protected global::System.Web.UI.WebControls.Panel pnl_UserTypesSetting;

        protected global::System.Web.UI.WebControls.LinkButton cmd_UserTypesSettings;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Edit_Reset;

        protected global::System.Web.UI.WebControls.LinkButton cmd_Edit_Reset;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Edit_Save;

        protected global::System.Web.UI.WebControls.LinkButton cmd_Edit_Save;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Edit_Back;

        protected global::System.Web.UI.WebControls.LinkButton cmd_Edit_Back;

        protected global::System.Web.UI.WebControls.Panel pnl_AddNew;

        protected global::System.Web.UI.WebControls.Label lblAddNewUserType;

        protected global::System.Web.UI.WebControls.Label lbl_EnterUserTypeName;

        protected global::System.Web.UI.WebControls.TextBox txt_New_UserType;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Add_Save;

        protected global::System.Web.UI.WebControls.Label lbl_DescriptionInstruction;

        protected global::System.Web.UI.WebControls.LinkButton cmd_Add_Save;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Add_Back;

        protected global::System.Web.UI.WebControls.LinkButton cmd_Add_Back;

        protected global::System.Web.UI.WebControls.Panel pnl_Rename;

        protected global::System.Web.UI.WebControls.Label lblRenameUserType;

        protected global::System.Web.UI.WebControls.Label lbl_RenameUserTypeName;

        protected global::System.Web.UI.WebControls.Label lbl_RenameFrom;

        protected global::System.Web.UI.WebControls.TextBox txt_Rename_UserType;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Rename_Save;

        protected global::System.Web.UI.WebControls.LinkButton cmd_Rename_Save;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl li_Rename_Back;

        protected global::System.Web.UI.WebControls.LinkButton cmd_Rename_Back;

        protected global::System.Web.UI.WebControls.HiddenField hid_EditingId;

        protected global::System.Web.UI.WebControls.HiddenField hid_NewAddingTitle;

        protected global::System.Web.UI.WebControls.HiddenField hid_ConfirmDeleteString;

        protected global::System.Web.UI.WebControls.HiddenField hid_ConfirmResetString;
    }
}
