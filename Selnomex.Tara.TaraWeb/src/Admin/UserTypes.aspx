<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserTypes.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.UserTypes" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblTitle" runat="server" />
    <asp:Label ID="lbl_Error" runat="server" />
    <asp:Panel ID="pnl_Select" runat="server"></asp:Panel>
    <asp:Label ID="lblCurrentUserTypes" runat="server" />
    <asp:GridView ID="gv_UserTypes" runat="server" AutoGenerateColumns="False" OnRowCommand="gv_UserTypes_RowCommand" OnRowDataBound="gv_UserTypes_RowDataBound">
        <Columns>
            <asp:BoundField />
            <asp:BoundField />
            <asp:BoundField />
            <asp:BoundField />
            <asp:BoundField />
            <asp:BoundField />
            <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_TotalUser" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:Label ID="lbl_WhosTheUser" runat="server" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <li id="li_AddNew" runat="server"></li>
    <asp:Panel ID="pnl_Edit" runat="server"></asp:Panel>
    <asp:Label ID="lblEditUserType" runat="server" />
    <asp:Label ID="lbl_UserTypeTitle" runat="server" />
    <asp:Label ID="lbl_ExplainOnFeature" runat="server" />
    <asp:Literal ID="lit_GlobalSettings" runat="server" />
    <asp:CheckBox ID="chk_GL_USE_BOOKMARK" runat="server" Text="GL USE BOOKMARK" />
    <asp:CheckBox ID="chk_GL_COMMENT_SELECTION" runat="server" Text="GL COMMENT SELECTION" />
    <asp:CheckBox ID="chk_GL_RECON_REPORT" runat="server" Text="GL RECON REPORT" />
    <asp:Literal ID="lit_ControlPanel" runat="server" />
    <asp:CheckBox ID="chk_CP_SET_STATUS" runat="server" Text="CP SET STATUS" />
    <asp:CheckBox ID="chk_CP_DOWNLOAD_COPY" runat="server" Text="CP DOWNLOAD COPY" />
    <asp:CheckBox ID="chk_CP_NOTIFY" runat="server" Text="CP NOTIFY" />
    <asp:CheckBox ID="chk_CP_SIMPLE_DELEGATE" runat="server" Text="CP SIMPLE DELEGATE" />
    <asp:CheckBox ID="chk_CP_SUMMARY_COMMENT" runat="server" Text="CP SUMMARY COMMENT" />
    <asp:CheckBox ID="chk_CP_WATCH" runat="server" Text="CP WATCH" />
    <asp:Literal ID="lit_ReviewToolbar" runat="server" />
    <asp:CheckBox ID="chk_RT_NAVIGATION_PANE" runat="server" Text="RT NAVIGATION PANE" />
    <asp:CheckBox ID="chk_RT_NAV_MINIMISED" runat="server" Text="RT NAV MINIMISED" />
    <asp:CheckBox ID="chk_RT_GENERAL_COMMENT" runat="server" Text="RT GENERAL COMMENT" />
    <asp:CheckBox ID="chk_RT_REVIEW_PROPERTIES" runat="server" Text="RT REVIEW PROPERTIES" />
    <asp:CheckBox ID="chk_RT_VIEW_ORIGINAL_DOCUMENT" runat="server" Text="RT VIEW ORIGINAL DOCUMENT" />
    <asp:CheckBox ID="chk_RT_PAGE_LAYOUT" runat="server" Text="RT PAGE LAYOUT" />
    <asp:CheckBox ID="chk_RT_USER_SETTING" runat="server" Text="RT USER SETTING" />
    <asp:CheckBox ID="chk_RT_TRACK_CHANGES" runat="server" Text="RT TRACK CHANGES" />
    <asp:Literal ID="lit_CommentPane" runat="server" />
    <asp:CheckBox ID="chk_CMP_NOTIFY" runat="server" Text="CMP NOTIFY" />
    <asp:CheckBox ID="chk_CMP_SIMPLIFY" runat="server" Text="CMP SIMPLIFY" />
    <asp:CheckBox ID="chk_CMP_TINYMCE_BUTTON" runat="server" Text="CMP TINYMCE BUTTON" />
    <asp:Literal ID="lit_UserSettings" runat="server" />
    <asp:CheckBox ID="chk_US_CHANGE_OWN_USER_TYPE" runat="server" Text="US CHANGE OWN USER TYPE" />
    <asp:Literal ID="lit_HelpURL" runat="server" Text="Help URL:" />
    <asp:TextBox ID="txt_edit_helpUrl" runat="server" />
    <asp:Label ID="lbl_SelectAll" runat="server" />
    <asp:Label ID="lbl_SelectNone" runat="server" />
    <asp:Panel ID="pnl_UserTypesSetting" runat="server"></asp:Panel>
    <asp:LinkButton ID="cmd_UserTypesSettings" runat="server" Text="User Types Settings" OnClick="cmd_UserTypesSettings_Click" />
    <li id="li_Edit_Reset" runat="server">
        <asp:LinkButton ID="cmd_Edit_Reset" runat="server" Text="Edit Reset" OnClick="cmd_Edit_Reset_Click" />
    </li>
    <li id="li_Edit_Save" runat="server">
        <asp:LinkButton ID="cmd_Edit_Save" runat="server" Text="Edit Save" OnClick="cmd_Edit_Save_Click" />
    </li>
    <li id="li_Edit_Back" runat="server">
        <asp:LinkButton ID="cmd_Edit_Back" runat="server" Text="Edit Back" OnClick="cmd_Edit_Back_Click" />
    </li>
    <asp:Panel ID="pnl_AddNew" runat="server">
        <asp:LinkButton ID="cmd_AddNew" runat="server" Text="Add New" OnClick="cmd_AddNew_Click" />
    </asp:Panel>
    <asp:Label ID="lblAddNewUserType" runat="server" />
    <asp:Label ID="lbl_EnterUserTypeName" runat="server" Text="User type name:" />
    <asp:TextBox ID="txt_New_UserType" runat="server" />
    <li id="li_Add_Save" runat="server">
        <asp:LinkButton ID="cmd_Add_Save" runat="server" Text="Add Save" OnClick="cmd_Add_Save_Click" />
    </li>
    <asp:Label ID="lbl_DescriptionInstruction" runat="server" />
    <li id="li_Add_Back" runat="server">
        <asp:LinkButton ID="cmd_Add_Back" runat="server" Text="Add Back" OnClick="cmd_Add_Back_Click" />
    </li>
    <asp:Panel ID="pnl_Rename" runat="server"></asp:Panel>
    <asp:Label ID="lblRenameUserType" runat="server" />
    <asp:Label ID="lbl_RenameUserTypeName" runat="server" />
    <asp:Label ID="lbl_RenameFrom" runat="server" />
    <asp:TextBox ID="txt_Rename_UserType" runat="server" />
    <li id="li_Rename_Save" runat="server">
        <asp:LinkButton ID="cmd_Rename_Save" runat="server" Text="Rename Save" OnClick="cmd_Rename_Save_Click" />
    </li>
    <li id="li_Rename_Back" runat="server">
        <asp:LinkButton ID="cmd_Rename_Back" runat="server" Text="Rename Back" OnClick="cmd_Rename_Back_Click" />
    </li>
    <asp:HiddenField ID="hid_EditingId" runat="server" />
    <asp:HiddenField ID="hid_NewAddingTitle" runat="server" />
    <asp:HiddenField ID="hid_ConfirmDeleteString" runat="server" />
    <asp:HiddenField ID="hid_ConfirmResetString" runat="server" />
</form>
</body>
</html>
