<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CommentToolbar.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.CommentToolbar" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
</form>
</body>
</html>
