<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TaraWebExtensionControl.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.TaraWebExtensionControl" %>
<asp:PlaceHolder ID="PlaceHolderDataArea" runat="server" />
