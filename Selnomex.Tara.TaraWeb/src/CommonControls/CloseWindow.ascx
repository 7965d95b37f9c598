<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CloseWindow.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CloseWindow" %>
<asp:HyperLink ID="Hyperlink2" runat="server" NavigateUrl="javascript:window.close();" Text="Close" />
