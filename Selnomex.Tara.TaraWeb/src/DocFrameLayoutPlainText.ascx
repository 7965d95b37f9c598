<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DocFrameLayoutPlainText.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.DocFrameLayoutPlainText" %>
    <asp:Label ID="Label1" runat="server" />
