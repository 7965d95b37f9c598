<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ListWorkgroupMembers.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.ListWorkgroupMembers" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="lbl_Title" runat="server" />
    <asp:Literal ID="lit_WorkgroupName" runat="server" />
    <asp:DataGrid ID="grd_Members" runat="server" AutoGenerateColumns="False">
        <Columns>
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
        </Columns>
    </asp:DataGrid>
    <asp:Label ID="Label2" runat="server" />
</form>
</body>
</html>
