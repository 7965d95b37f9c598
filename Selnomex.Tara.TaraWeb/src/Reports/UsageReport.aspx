<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UsageReport.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Reports.UsageReport" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label4" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Label ID="lbl_Success" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:DataGrid ID="grd_workgroups" runat="server" AutoGenerateColumns="False">
        <Columns>
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
        </Columns>
    </asp:DataGrid>
    <input type="button" id="cmd_SelectAll" runat="server" />
    <input type="button" id="cmd_DeselectAll" runat="server" />
    <asp:LinkButton ID="cmd_Generate" runat="server" Text="Generate" OnClick="cmd_Generate_Click" />
    <div id="div_taskgroup" runat="server"></div>
    <asp:Label ID="Label6" runat="server" />
    <asp:DataGrid ID="grd_taskgroups" runat="server" AutoGenerateColumns="False" OnItemDataBound="grd_taskgroups_ItemDataBound">
        <Columns>
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
        </Columns>
    </asp:DataGrid>
    <input type="button" id="cmd_SelectAllTask" runat="server" />
    <input type="button" id="cmd_DeselectAllTask" runat="server" />
    <div id="p_taskgroup" runat="server"></div>
    <ul id="ul_taskgroup" runat="server"></ul>
    <asp:LinkButton ID="cmd_Generate1" runat="server" Text="Generate1" OnClick="cmd_Generate1_Click" />
    <div id="p_taskgroup1" runat="server"></div>
    <asp:Label ID="Label1" runat="server" />
    <asp:CheckBox ID="chkUsers" runat="server" Text="chk Users" />
    <asp:CheckBox ID="chkReviews" runat="server" Text="chk Reviews" />
    <table><tr id="dbfilter" runat="server"><td></td></tr></table>
    <asp:Label ID="Label3" runat="server" Text="Review filter:" />
    <asp:DropDownList ID="cbo_Filter" runat="server" />
    <table><tr id="trOutputAsCSV" runat="server"><td></td></tr></table>
    <asp:Label ID="Label2" runat="server" />
    <asp:CheckBox ID="chkCsv" runat="server" Text="chk Csv" />
</form>
</body>
</html>
