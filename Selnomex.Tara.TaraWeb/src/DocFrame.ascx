<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DocFrame.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.DocFrameNormal" %>
    <asp:Label ID="Label1" runat="server" />
