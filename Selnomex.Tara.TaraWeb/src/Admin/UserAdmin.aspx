<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserAdmin.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.UserAdmin" %>
<%@ Register TagPrefix="uc" TagName="SystemIsBusy" Src="~/SystemIsBusy.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="lbl_Editing" runat="server" />
    <asp:DropDownList ID="cbo_Workgroups" runat="server" OnSelectedIndexChanged="cbo_Workgroups_SelectedIndexChanged" AutoPostBack="True" />
    <asp:Label ID="lbl_ErrorMessage" runat="server" />
    <li id="li_Import" runat="server"></li>
    <asp:LinkButton ID="cmd_ImportUsers" runat="server" Text="Import Users" OnClick="cmd_ImportUsers_Click" />
    <li id="li_AddNew" runat="server">
        <asp:LinkButton ID="cmd_AddNew" runat="server" Text="Add New" OnClick="cmd_AddNew_Click" />
    </li>
    <li id="li_Sync" runat="server">
        <asp:LinkButton ID="cmd_Sync" runat="server" Text="Sync" OnClick="cmd_Sync_Click" />
    </li>
    <li id="li_back" runat="server">
        <asp:LinkButton ID="lnk_Back" runat="server" Text="Back" OnClick="lnk_Back_Click" />
    </li>
    <asp:Label ID="lbl_CurrentMembersOfThe" runat="server" />
    <asp:Literal ID="lit_CurrentWorkgroup" runat="server" />
    <table id="tbl_noUsers" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <table><tr><td id="td_WgRole" runat="server"></td></tr></table>
    <asp:Label ID="lbl_WorkgroupRole" runat="server" />
    <table><tr><td id="td_ComposeRole" runat="server"></td></tr></table>
    <asp:Label ID="Label8" runat="server" />
    <table><tr><td id="errorLabel" runat="server"></td></tr></table>
    <asp:Label ID="Label7" runat="server" />
    <asp:GridView ID="gv_users" runat="server" AutoGenerateColumns="False" DataKeyNames="ObjectId" AllowSorting="True" OnRowDeleting="gv_users_OnRowDeleting" OnRowDataBound="gv_users_OnRowDataBound" OnSorting="gv_users_OnSorting" OnRowCreated="gv_users_OnRowCreated">
        <Columns>
            <asp:BoundField DataField="FullName" SortExpression="FullName" HtmlEncode="False" />
            <asp:BoundField DataField="MailAddress" SortExpression="MailAddress" />
            <asp:BoundField DataField="WorkgroupRole" SortExpression="WorkgroupRole" />
            <asp:BoundField DataField="ComposeRole" />
            <asp:HyperLinkField Text="Edit" DataNavigateUrlFields="SubjectId" DataNavigateUrlFormatString="EditUser.aspx?subjectid={0}" />
            <asp:CommandField ShowDeleteButton="True" ButtonType="Link" DeleteText="Remove" />
        </Columns>
    </asp:GridView>
    <asp:CheckBox ID="chk_ShowInactive" runat="server" Text="Show Inactive" OnCheckedChanged="chk_ShowInactive_CheckedChanged" AutoPostBack="True" />
    <uc:SystemIsBusy ID="ctl_SystemIsBusy" runat="server" />
</form>
</body>
</html>
