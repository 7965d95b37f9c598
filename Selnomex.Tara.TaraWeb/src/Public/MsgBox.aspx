<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MsgBox.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Public.MsgBox" %>
<%@ Register TagPrefix="uc" TagName="CloseWindow" Src="~/CommonControls/CloseWindow.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Literal ID="lbl_user" runat="server" />
    <uc:CloseWindow ID="CloseWindow1" runat="server" />
</form>
</body>
</html>
