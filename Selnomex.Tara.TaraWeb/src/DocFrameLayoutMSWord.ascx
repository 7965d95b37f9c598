<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DocFrameLayoutMSWord.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.DocFrameLayoutMSWord" %>
    <asp:Label ID="Label1" runat="server" />
