<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewReviewNoWizard.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NewReviewNoWizard" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lbl_Title" runat="server" />
    <asp:DataGrid ID="grd_Documents" runat="server" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="FileName" /></Columns></asp:DataGrid>
    <asp:HyperLink ID="lnk_Documents" runat="server" Text="Documents" />
    <asp:DataGrid ID="grd_Participants" runat="server" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="FullName" /><asp:BoundColumn DataField="MailAddress" /><asp:BoundColumn DataField="Role" /></Columns></asp:DataGrid>
    <asp:HyperLink ID="lnk_Participants" runat="server" Text="Participants" />
    <asp:Button ID="cmd_Start" runat="server" Text="Start" OnClick="cmd_Start_Click" />
</form>
</body>
</html>
