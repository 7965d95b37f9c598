<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CloneReview.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.CloneReview" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:TextBox ID="txtReviewTitle" runat="server" />
    <asp:CheckBox ID="chkIncludeParticipant" runat="server" Text="Include participants" />
    <asp:CheckBox ID="chkIncludeComments" runat="server" Text="Include comments" />
    <asp:Button ID="btnCloneReview" runat="server" OnClick="btnCloneReview_OnClick" Text="Clone Review" />
    <asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>
