<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddUser.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.AddUser" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <table><tr id="tr_LoginSource" runat="server"><td>
        <asp:DropDownList ID="cbo_LoginSource" runat="server" OnSelectedIndexChanged="cbo_LoginSource_SelectedIndexChanged" AutoPostBack="True" />
    </td></tr></table>
    <asp:Label ID="lb_Search" runat="server" />
    <asp:Label ID="Label3" runat="server" Text="Name or email address:" />
    <asp:TextBox ID="txt_Searchtext" runat="server" />
    <asp:Button ID="cmd_FindByEmailAddress" runat="server" Text="Find By Email Address" OnClick="cmd_FindByEmailAddress_Click" />
    <asp:CheckBox ID="chk_ShowInactive" runat="server" Text="Show Inactive" />
    <div id="div_users" runat="server">
        <asp:GridView ID="gv_users" runat="server" AutoGenerateColumns="False" OnRowDataBound="gv_users_OnRowDataBound" OnSorting="gv_users_OnSorting" OnRowCreated="gv_users_OnRowCreated">
            <Columns>
                <asp:BoundField />
                <asp:BoundField />
                <asp:BoundField />
            </Columns>
        </asp:GridView>
    </div>
    <asp:Label ID="lbl_Message" runat="server" />
    <asp:Literal ID="lit_SearchInstructions" runat="server" Text="Search user by entering few characters of first name, last name or email address." />
    <li id="li_adduser" runat="server">
        <asp:LinkButton ID="cmd_AddUser" runat="server" Text="Add User" OnClick="cmd_AddUser_Click" />
    </li>
    <asp:Label ID="Label4" runat="server" />
    <asp:CustomValidator ID="cv_mailaddress" runat="server" />
</form>
</body>
</html>
