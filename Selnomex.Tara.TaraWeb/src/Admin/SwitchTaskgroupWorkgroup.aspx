<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SwitchTaskgroupWorkgroup.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.SwitchTaskgroupWorkgroup" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Literal ID="lit_BigHeader" runat="server" />
    <asp:Label ID="lbl_Success" runat="server" />
    <asp:HiddenField ID="txtSelectedTaskgroupId" runat="server" />
    <asp:HiddenField ID="RemoveUserFromReview" runat="server" />
    <div id="div_HelpText" runat="server"></div>
    <asp:Literal ID="lit_Information" runat="server" />
    <asp:RadioButton ID="rdo_WorkgroupUserIn" runat="server" Text="Workgroup User In" />
    <asp:Label ID="lbl_ChangeWorkgroup" runat="server" Text="Move the review to this workgroup:" />
    <asp:DropDownList ID="cbo_Workgroup" runat="server" />
    <table><tr id="tr_NewTaskgroup" runat="server"><td>
        <asp:RadioButton ID="rdo_NewTaskgroup" runat="server" Text="New Taskgroup" />
    </td></tr></table>
    <asp:TextBox ID="txtNewTaskgroup" runat="server" />
    <table><tr id="tr_ExistingWorkgroup" runat="server"><td>
        <asp:RadioButton ID="rdo_ExistingWorkgroup" runat="server" Text="Existing Workgroup" />
    </td></tr></table>
    <div id="pnl_Search" runat="server"></div>
    <asp:TextBox ID="txtSearchText" runat="server" />
    <asp:Button ID="cmd_Go" runat="server" Text="Go" OnClick="cmd_Go_Click" />
    <table id="tbl_NoTaskgroup" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="lbl_Taskgroup" runat="server" />
    <asp:Literal ID="lit_NoTaskgroup" runat="server" />
    <div id="div_ListTaskGroup" runat="server"></div>
    <asp:GridView ID="gv_ListTaskgroups" runat="server" AutoGenerateColumns="False" OnRowDataBound="gv_ListTaskgroups_RowDataBound" OnRowCreated="gv_ListTaskgroups_OnRowCreated" OnSorting="gv_ListTaskgroups_OnSorting">
        <Columns>
            <asp:BoundField />
            <asp:BoundField />
        </Columns>
    </asp:GridView>
    <asp:LinkButton ID="cmd_OK" runat="server" Text="OK" OnClick="cmd_OK_Click" />
    <li id="li_Cancel" runat="server">
        <asp:LinkButton ID="cmd_Cancel" runat="server" Text="Cancel" />
    </li>
</form>
</body>
</html>
