<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="AddDistributionListCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.AddDistributionListCtrl" %>
<asp:Label ID="lblWorkgroupMember" runat="server" Text="Add from" />
<asp:DropDownList ID="cbo_Lists" runat="server" AutoPostBack="True" OnSelectedIndexChanged="cbo_Lists_SelectedIndexChanged" />
<span id="pnl_Search" runat="server"><asp:TextBox ID="txtSearchText" runat="server" /></span>
<asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
<asp:GridView ID="gv_ListEntries" runat="server" AutoGenerateColumns="False" OnRowDataBound="gv_ListEntries_OnRowDataBound">
    <Columns>
        <asp:TemplateField>
            <HeaderTemplate><asp:LinkButton ID="btnFullNameHeader" runat="server" Text="Name" OnClick="btnFullNameHeader_OnClick" /></HeaderTemplate>
            <ItemTemplate><input type="checkbox" id="chkSelectedUser" runat="server" /> <asp:Label ID="lblFullName" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="E-mail">
            <ItemTemplate><asp:Label ID="lblEmail" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Role">
            <ItemTemplate><asp:DropDownList ID="cbo_Role" runat="server" /></ItemTemplate>
        </asp:TemplateField>
        <asp:TemplateField HeaderText="Manager delegator">
            <ItemTemplate><input type="checkbox" id="chkManagerDelegator" runat="server" /></ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<table id="tbl_noDistList" runat="server">
    <tr>
        <td><asp:Label ID="Label10" runat="server" Text="Name" /></td>
        <td><asp:Label ID="Label11" runat="server" Text="E-mail" /></td>
        <td><asp:Label ID="Label12" runat="server" Text="Role" /></td>
    </tr>
    <tr id="tr_noDistList" runat="server">
        <td colspan="3"><asp:Literal ID="lit_noDistList" runat="server" /></td>
    </tr>
</table>
<asp:Panel ID="pnMultipleSelectionButton" runat="server">
    <input type="button" id="cmd_SelectAll" runat="server" value="Select all" />
    <input type="button" id="cmd_DeselectAll" runat="server" value="Deselect all" />
</asp:Panel>
<asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
