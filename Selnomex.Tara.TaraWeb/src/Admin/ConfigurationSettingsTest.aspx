<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ConfigurationSettingsTest.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.ConfigurationSettingsTest" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <tb:StyleTag ID="StyleTag2" runat="server" />
    <asp:Label ID="lblConfigurationSettingsTest" runat="server" />
    <asp:Panel ID="pnConfigurationSettingsTest" runat="server"></asp:Panel>
    <asp:Label ID="lblConfigurationSettingsTestInstruction" runat="server" />
    <asp:Label ID="lblObjectType" runat="server" Text="Object type:" />
    <asp:TextBox ID="txtBoxObjectType" runat="server" />
    <asp:Label ID="lblObjectId" runat="server" Text="Object id:" />
    <asp:TextBox ID="txtBoxObjectId" runat="server" />
    <asp:Label ID="lblEntryName" runat="server" Text="Entry name:" />
    <asp:TextBox ID="txtBoxEntryName" runat="server" />
    <asp:LinkButton ID="btnGo" runat="server" Text="btn Go" OnClick="btnGo_OnClick" />
    <asp:Panel ID="pnResult" runat="server"></asp:Panel>
    <asp:Label ID="lblResult" runat="server" />
    <table id="tblResult" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="lblActualObjectType" runat="server" />
    <asp:Label ID="lblActualObjectTypeValue" runat="server" />
    <asp:Label ID="lblActualObjectId" runat="server" />
    <asp:Label ID="lblActualObjectIdValue" runat="server" />
    <asp:Label ID="lblLineage" runat="server" />
    <asp:Label ID="lblLineageValue" runat="server" />
    <asp:Label ID="lblAllowOverride" runat="server" />
    <asp:Label ID="lblAllowOverrideValue" runat="server" />
    <asp:Label ID="lblStringParam1" runat="server" />
    <asp:Label ID="lblStringParam1Value" runat="server" />
    <asp:Label ID="lblIntParam1" runat="server" />
    <asp:Label ID="lblIntParam1Value" runat="server" />
    <asp:Label ID="lblIsInherited" runat="server" />
    <asp:Label ID="lblIsInheritedValue" runat="server" />
    <asp:Label ID="lblAllowChange" runat="server" />
    <asp:Label ID="lblAllowChangeValue" runat="server" />
</form>
</body>
</html>
