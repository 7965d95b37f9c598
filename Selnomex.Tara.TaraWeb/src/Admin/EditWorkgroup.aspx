<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditWorkgroup.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.EditWorkgroup" %>
<%@ Register TagPrefix="uc" TagName="SystemIsBusy" Src="~/SystemIsBusy.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Literal ID="lit_Title" runat="server" />
    <asp:ValidationSummary ID="Validationsummary2" runat="server" />
    <asp:Label ID="lbl_ErrorMessage" runat="server" />
    <asp:Label ID="lbl_LockedWorkgroup" runat="server" />
    <table><tr id="tr_LoginSource" runat="server"><td>
        <asp:DropDownList ID="cbo_LoginSource" runat="server" OnSelectedIndexChanged="cbo_LoginSource_SelectedIndexChanged" AutoPostBack="True" />
    </td></tr></table>
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="lbl_ParentWorkgroupLabel" runat="server" />
    <asp:Label ID="lbl_ParentWorkgroupName" runat="server" />
    <asp:DropDownList ID="cbo_ParentWorkgroups" runat="server" />
    <asp:Label ID="lbl_WorkgroupName" runat="server" />
    <asp:TextBox ID="txt_WorkgroupName" runat="server" />
    <asp:Button ID="cmd_FindByGroupName" runat="server" Text="Find By Group Name" OnClick="cmd_FindByGroupName_Click" />
    <table><tr id="tr_DescNote" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_Note" runat="server" Text="Notes:" />
    <asp:TextBox ID="txt_Notes" runat="server" />
    <table><tr id="tr_Locked" runat="server"><td>
        <asp:CheckBox ID="chk_Locked" runat="server" Text="Locked" />
    </td></tr></table>
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="lbl_Managedby" runat="server" />
    <table><tr id="tr_OpenWorkgroup" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_AllMonitorWorkgroup" runat="server" />
    <asp:CheckBox ID="chk_AllMonitorWorkgroup" runat="server" Text="All Monitor Workgroup" />
    <table><tr id="tr_SendWelcomeEmailForNewUsers" runat="server"><td></td></tr></table>
    <asp:Label ID="lbl_SendWelcomeEmails" runat="server" />
    <asp:CheckBox ID="chk_SendWelcomeEmails" runat="server" Text="Send Welcome Emails" />
    <table><tr id="tr_UseQueue" runat="server"><td>
        <asp:Label ID="lbl_UseQueue" runat="server" />
        <asp:CheckBox ID="chk_UseQueue" runat="server" Text="Use Queue" />
    </td></tr></table>
    <asp:Literal ID="lit_SearchInstructions" runat="server" Text="Search for a group by entering the first few characters of its name." />
    <asp:Label ID="lbl_WillUseQueue" runat="server" />
    <asp:Label ID="lbl_NoHits" runat="server" />
    <div id="div_Groups" runat="server">
        <asp:DataGrid ID="grd_Groups" runat="server" AutoGenerateColumns="False">
            <Columns>
                <asp:BoundColumn />
                <asp:TemplateColumn><ItemTemplate><asp:LinkButton runat="server" Text="Select" CommandName="Select" CommandArgument='<%# Eval("WorkgroupExtRef") %>' CausesValidation="False" /></ItemTemplate></asp:TemplateColumn>
            </Columns>
        </asp:DataGrid>
    </div>
    <uc:SystemIsBusy ID="ctl_SystemIsBusy" runat="server" />
    <asp:Label ID="lbl_TooManyRows" runat="server" />
    <div id="div_Members" runat="server">
        <asp:Repeater ID="rpt_Members" runat="server">
            <ItemTemplate></ItemTemplate>
        </asp:Repeater>
    </div>
    <asp:Label ID="lbl_NoMembersFound" runat="server" Text="There are no users in this group." />
    <li id="li_Save" runat="server">
        <asp:LinkButton ID="cmd_Save" runat="server" Text="Save" OnClick="cmd_Save_Click" />
    </li>
    <asp:LinkButton ID="cmd_Cancel" runat="server" Text="Cancel" OnClick="cmd_Cancel_Click" />
    <asp:RequiredFieldValidator ID="reqval_UserName" runat="server" ControlToValidate="txt_WorkgroupName" Text="*" />
    <asp:CustomValidator ID="cv_UserName" runat="server" />
</form>
</body>
</html>
