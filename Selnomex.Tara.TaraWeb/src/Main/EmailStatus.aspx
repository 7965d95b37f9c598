<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EmailStatus.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.EmailStatus" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:HyperLink ID="lnk_Closeout" runat="server" Text="Close Out Review" />
    <asp:HyperLink ID="lnk_EnterReview" runat="server" Text="Enter Review" />
    <tb:ScriptTag ID="ScriptTag1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Literal ID="lit_Header" runat="server" />
    <asp:LinkButton ID="lnk_Refresh" runat="server" OnClick="lnk_Refresh_Click" Text="Refresh" />
    <asp:DataGrid ID="grd_Queue" runat="server" AutoGenerateColumns="False" DataKeyField="ObjectId"><Columns><asp:TemplateColumn><ItemTemplate><asp:CheckBox ID="chk_Selected" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="RecipientName" /><asp:BoundColumn DataField="StatusText" /><asp:BoundColumn DataField="EmailType" /><asp:BoundColumn DataField="StartDate" /><asp:BoundColumn DataField="OutputText" /></Columns></asp:DataGrid>
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:LinkButton ID="lnk_Delete" runat="server" OnClick="lnk_Delete_Click" Text="Delete Selected" />
    <asp:LinkButton ID="lnk_Requeue" runat="server" OnClick="lnk_Requeue_Click" Text="Requeue Selected" />
    <asp:HyperLink ID="lnk_Back" runat="server" Text="Back" />
</form>
</body>
</html>
