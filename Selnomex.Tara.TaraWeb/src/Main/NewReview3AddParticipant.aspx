<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewReview3AddParticipant.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NewReview3AddParticipant" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:DataGrid ID="grd_Participants" runat="server" AutoGenerateColumns="False" DataKeyField="ObjectId"><Columns><asp:BoundColumn DataField="FullName" /><asp:BoundColumn DataField="MailAddress" /><asp:BoundColumn DataField="Role" /></Columns></asp:DataGrid>
    <asp:DropDownList ID="cbo_Users" runat="server" />
    <asp:DropDownList ID="cbo_Role" runat="server" />
    <asp:Button ID="cmd_Add" runat="server" Text="Add" OnClick="cmd_Add_Click" />
    <asp:HyperLink ID="lnk_Previous" runat="server" Text="Previous" />
    <asp:HyperLink ID="lnk_Next" runat="server" Text="Next" />
</form>
</body>
</html>
