<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MasterLicenseManagement.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.MasterLicenseManagement" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <tb:StyleTag ID="StyleTag2" runat="server" />
    <asp:Label ID="lblMasterLicense" runat="server" />
    <asp:Literal ID="litNavigationBreadcrumb" runat="server" />
    <asp:Label ID="lbl_Success" runat="server" />
    <asp:Label ID="lblError" runat="server" />
    <asp:Label ID="lblAddNewEditMasterLicenseFile" runat="server" />
    <asp:Label ID="lblWorkgroupName" runat="server" />
    <asp:Label ID="lblWorkgroupNameValue" runat="server" />
    <asp:Label ID="Label1" runat="server" Text="License file:" />
    <asp:RadioButtonList ID="rblOption" runat="server" OnSelectedIndexChanged="rblOption_OnSelectedIndexChanged" AutoPostBack="True" />
    <asp:Panel ID="pnlFileUpload" runat="server"></asp:Panel>
    <asp:FileUpload ID="fileUpload" runat="server" />
    <asp:Panel ID="pnlXml" runat="server"></asp:Panel>
    <asp:TextBox ID="xml" runat="server" />
    <li id="li3" runat="server"></li>
    <asp:LinkButton ID="btnSave" runat="server" Text="btn Save" OnClick="btnSave_OnClick" />
    <li id="li4" runat="server"></li>
    <asp:LinkButton ID="btnBack" runat="server" Text="btn Back" OnClick="btnBack_OnClick" />
</form>
</body>
</html>
