<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ImportUsers.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.ImportUsers" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:LinkButton ID="cmd_back" runat="server" Text="back" OnClick="cmd_Back_Click" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <input type="file" id="fil_File" runat="server" />
    <asp:Button ID="cmd_Upload" runat="server" Text="Upload" OnClick="cmd_Upload_Click" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Label ID="Label7" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Label ID="Label9" runat="server" />
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="Label14" runat="server" />
    <asp:Label ID="Label15" runat="server" />
    <asp:Label ID="Label17" runat="server" />
    <asp:Label ID="Label11" runat="server" />
    <asp:Label ID="lbl_BadRows" runat="server" />
    <asp:Label ID="Label16" runat="server" />
    <asp:Label ID="Label12" runat="server" />
    <asp:Repeater ID="repeater_newUsers" runat="server">
        <ItemTemplate></ItemTemplate>
    </asp:Repeater>
    <asp:Label ID="Label13" runat="server" />
    <asp:Repeater ID="repeater_badUsers" runat="server">
        <ItemTemplate></ItemTemplate>
    </asp:Repeater>
</form>
</body>
</html>
