<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DocFrameLayoutPowerPoint.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.DocFrameLayoutPowerPoint" %>
    <asp:Label ID="Label1" runat="server" />
