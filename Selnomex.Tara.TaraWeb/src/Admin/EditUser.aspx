<%@ Page Language="C#" AutoEventWireup="true" MasterPageFile="~/Admin/UserSettingsMaster.Master" CodeBehind="EditUser.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.EditUser" %>
<asp:Content ID="cnt_Content" ContentPlaceHolderID="cphContent" runat="server">
    <asp:Literal ID="lit_Title" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Label ID="lbl_ErrorMessage" runat="server" />
    <table><tr id="tr_AccountLockout" runat="server"><td>
        <asp:Label ID="lbl_AccountLockout" runat="server" />
    </td></tr></table>
    <asp:Label ID="lbl_AccountLockoutResult" runat="server" />
    <asp:LinkButton ID="lnk_ClearLockout" runat="server" Text="Clear Lockout" OnClick="cmd_ClearLockout_Click" CausesValidation="False" />
    <asp:Label ID="Label2" runat="server" Text="Email address:" />
    <asp:TextBox ID="txt_MailAddress" runat="server" />
    <asp:Label ID="lbl_MailAddress" runat="server" />
    <asp:HyperLink ID="lnk_EditExtSourcesSubs" runat="server" Text="Edit Ext Sources Subs" />
    <table><tr id="tr_UserName" runat="server"><td>
        <asp:TextBox ID="txt_UserName" runat="server" />
        <asp:Label ID="lbl_UserName" runat="server" />
        <asp:RequiredFieldValidator ID="reqval_UserName" runat="server" ControlToValidate="txt_UserName" />
    </td></tr></table>
    <asp:Label ID="Label3" runat="server" />
    <asp:Image ID="img_ExtIdentifierTips" runat="server" />
    <asp:Label ID="lbl_SysconCount" runat="server" />
    <asp:HyperLink ID="lnk_EditExtSources" runat="server" Text="Edit Ext Sources" />
    <table><tr id="tr_ExtIdentifier" runat="server"><td>
        <asp:Label ID="lbl_ExtIdentifier" runat="server" Text="External identifier:" />
        <asp:TextBox ID="txt_ExtIdentifier" runat="server" />
        <asp:RequiredFieldValidator ID="reqval_ExtIdentifier" runat="server" ControlToValidate="txt_ExtIdentifier" />
    </td></tr></table>
    <table><tr id="tr_Active" runat="server"><td>
        <asp:CheckBox ID="chk_Active" runat="server" Text="Active" />
        <asp:Label ID="lbl_Active" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" Text="Full name:" />
    <asp:TextBox ID="txt_Fullname" runat="server" />
    <asp:Label ID="lbl_FullName" runat="server" />
    <table><tr id="tr_HomeWorkgroup" runat="server"><td></td></tr></table>
    <asp:Label ID="Label13" runat="server" Text="Home workgroup:" />
    <asp:DropDownList ID="cbo_HomeWorkgroups" runat="server" OnSelectedIndexChanged="cbo_HomeWorkgroups_SelectedIndexChanged" AutoPostBack="True" />
    <table><tr id="tr_UserRole" runat="server"><td></td></tr></table>
    <asp:Label ID="Label6" runat="server" />
    <asp:Literal ID="lit_WorkgroupName" runat="server" />
    <asp:DropDownList ID="cbo_Role" runat="server" />
    <asp:CheckBox ID="chk_Monitor" runat="server" Text="Monitor" />
    <asp:CheckBox ID="chk_Delegator" runat="server" Text="Delegator" />
    <table><tr id="tr_Workgroup" runat="server"><td></td></tr></table>
    <asp:Label ID="Label7" runat="server" />
    <table><tr id="tr_WorkgroupRole" runat="server"><td>
        <asp:Label ID="lbl_WorkgroupRole" runat="server" Text="Workgroup role:" />
    </td></tr></table>
    <asp:DropDownList ID="cbo_DefaultWGRole" runat="server" />
    <asp:CheckBox ID="chk_Monitor2" runat="server" Text="Monitor2" />
    <asp:CheckBox ID="chk_Delegator2" runat="server" Text="Delegator2" />
    <table><tr id="tr_PleaseComposeRole" runat="server"><td></td></tr></table>
    <asp:Label ID="lblComposeRole" runat="server" Text="Compose role:" />
    <asp:DropDownList ID="ddlPleaseComposeRole" runat="server" />
    <table><tr id="tr_Culture" runat="server"><td>
        <asp:DropDownList ID="cbo_Culture" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label12" runat="server" />
    <asp:Label ID="lbl_CultureData" runat="server" />
    <table><tr id="tr_UserType" runat="server"><td>
        <asp:Label ID="lbl_UserType" runat="server" Text="User type:" />
        <asp:DropDownList ID="ddl_UserType" runat="server" />
    </td></tr></table>
    <asp:Label ID="lbl_UserTypeData" runat="server" />
    <table><tr id="tr_MaximumRole" runat="server"><td>
        <asp:DropDownList ID="cbo_MaximumRole" runat="server" OnSelectedIndexChanged="cbo_MaximumRole_SelectedIndexChanged" AutoPostBack="True" />
    </td></tr></table>
    <asp:Label ID="Label15" runat="server" />
    <asp:Label ID="lbl_MaximumRoleNote" runat="server" />
    <table><tr id="tr_DescNote" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_Note" runat="server" Text="Notes:" />
    <asp:TextBox ID="txt_Notes" runat="server" />
    <table><tr id="tr_DailyDigest" runat="server"><td>
        <asp:Label ID="lbl_DailyDigest" runat="server" />
    </td></tr></table>
    <asp:CheckBox ID="chk_Digest" runat="server" Text="Digest" />
    <asp:Panel ID="pnl_Passwords" runat="server"></asp:Panel>
    <table><tr id="tr_OldPassword" runat="server"><td>
        <asp:TextBox ID="txt_OldPassword" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label9" runat="server" Text="New password:" />
    <table><tr id="tr_NewPassword1" runat="server"><td>
        <asp:TextBox ID="txt_NewPassword1" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label10" runat="server" Text="Confirm new password:" />
    <table><tr id="tr_NewPassword2" runat="server"><td>
        <asp:TextBox ID="txt_NewPassword2" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label11" runat="server" />
    <table><tr id="tr_NeverSendEmail" runat="server"><td>
        <asp:CheckBox ID="chk_NeverSendEmail" runat="server" Text="Never Send Email" />
    </td></tr></table>
    <asp:Panel ID="pnPasswordRulesDescription" runat="server"></asp:Panel>
    <asp:Label ID="lblPasswordRules" runat="server" />
    <li id="li_LoginAs" runat="server">
        <asp:LinkButton ID="lnk_LoginAs" runat="server" Text="Login As" OnClick="lnk_LoginAs_Click" />
    </li>
    <li id="li_Workgroups" runat="server">
        <asp:DropDownList ID="cbo_Workgroups" runat="server" OnDataBound="cbo_Workgroups_DataBound" />
        <asp:HyperLink ID="lnk_Workgroups" runat="server" Text="Workgroups" />
    </li>
    <li id="li_Save" runat="server">
        <asp:LinkButton ID="cmd_Save" runat="server" Text="Save" OnClick="cmd_Save_Click" />
    </li>
    <li id="li_Apply" runat="server">
        <asp:LinkButton ID="cmd_Apply" runat="server" Text="Apply" OnClick="cmd_Apply_Click" />
    </li>
    <li id="li_Cancel" runat="server">
        <asp:LinkButton ID="cmd_Cancel" runat="server" Text="Cancel" OnClick="cmd_Cancel_Click" />
    </li>
    <li id="li_Close" runat="server">
        <asp:HyperLink ID="cmd_Close" runat="server" NavigateUrl="javascript:window.close();" Text="Close" />
    </li>
    <li id="li_PermanentDelete" runat="server">
        <asp:LinkButton ID="cmd_PermanentDelete" runat="server" Text="Permanent Delete" OnClick="cmd_PermanentDelete_Click" />
    </li>
    <asp:CustomValidator ID="cv_PageValidator" runat="server" />
    <asp:RequiredFieldValidator ID="reqval_FullName" runat="server" ControlToValidate="txt_Fullname" />
    <asp:RegularExpressionValidator ID="regval_MailAddress" runat="server" ControlToValidate="txt_MailAddress" />
    <asp:CustomValidator ID="cv_OldPasswordIncorrect" runat="server" />
    <asp:CompareValidator ID="NewPasswordValidator1" runat="server" ControlToValidate="txt_NewPassword2" ControlToCompare="txt_NewPassword1" Text="*" />
    <asp:CompareValidator ID="NewPasswordValidator2" runat="server" ControlToValidate="txt_NewPassword1" ControlToCompare="txt_NewPassword2" Text="*" />
    <asp:RequiredFieldValidator ID="reqval_MailAddress" runat="server" ControlToValidate="txt_MailAddress" />
    <asp:CustomValidator ID="cv_MailAddress" runat="server" />
</asp:Content>
