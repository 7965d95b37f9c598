<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="AddDelegateCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.AddDelegateCtrl" %>
    <asp:Label ID="lblSingleTitleHeading" runat="server" Text="Select the person to add" />
    <asp:Label ID="lblMultipleTitleHeading" runat="server" />
    <asp:Label ID="lblSingleSelectedHeader" runat="server" Text="Select" />
    <asp:Label ID="lblMultipleSelectedHeader" runat="server" />
    <asp:DropDownList ID="cbo_Lists" runat="server" OnSelectedIndexChanged="cbo_Lists_SelectedIndexChanged" AutoPostBack="True" />
    <div id="pnl_Search" runat="server">
        <asp:TextBox ID="txtSearchText" runat="server" />
        <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
    </div>
    <asp:GridView ID="gv_ListEntries" runat="server" OnRowDataBound="gv_ListEntries_OnRowDataBound" AutoGenerateColumns="False"><Columns><asp:TemplateField><HeaderTemplate><asp:LinkButton runat="server" OnClick="btnFullNameHeader_OnClick" /></HeaderTemplate><ItemTemplate><asp:Label ID="lblFullName" runat="server" /></ItemTemplate></asp:TemplateField><asp:TemplateField><ItemTemplate><asp:Label ID="lblEmail" runat="server" /></ItemTemplate></asp:TemplateField><asp:TemplateField><HeaderTemplate><asp:Label ID="lblSingleSelectedHeader" runat="server" Text="Select" /></HeaderTemplate><ItemTemplate><asp:LinkButton ID="btnAddDelegateUser" runat="server" OnCommand="btnAddDelegateUser_OnCommand" /><asp:Label ID="lblAddDelegateUser" runat="server" /></ItemTemplate></asp:TemplateField><asp:TemplateField><HeaderTemplate><asp:Label ID="lblMultipleSelectedHeader" runat="server" /></HeaderTemplate><ItemTemplate><asp:CheckBox ID="chk_Selected" runat="server" /><input type="checkbox" id="chkAddDelegateUser" runat="server" /></ItemTemplate></asp:TemplateField></Columns></asp:GridView>
    <table id="tbl_noDistList" runat="server"><tr><td>
        <asp:Label ID="Label10" runat="server" />
        <asp:Label ID="Label11" runat="server" />
    </td></tr></table>
    <table><tr id="tr_noDistList" runat="server"><td>
        <asp:Literal ID="lit_noDistList" runat="server" />
    </td></tr></table>
    <asp:Panel ID="pnMultipleSelectionButton" runat="server">
        <asp:Button ID="cmd_SelectAll" runat="server" Text="Select all" />
        <asp:Button ID="cmd_DeselectAll" runat="server" Text="Deselect all" />
        <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
    </asp:Panel>
