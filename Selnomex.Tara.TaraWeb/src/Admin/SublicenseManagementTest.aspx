<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SublicenseManagementTest.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.SublicenseManagementTest" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <tb:StyleTag ID="StyleTag2" runat="server" />
    <asp:Label ID="lblSublicenseManagementTest" runat="server" />
    <asp:Panel ID="pnLicenseManagerStatus" runat="server"></asp:Panel>
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="lblStatus" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:CheckBox ID="chkSortByParent" runat="server" Text="chk Sort By Parent" OnCheckedChanged="chkSortByParent_CheckChanged" AutoPostBack="True" />
    <asp:DataGrid ID="grdAllLicenseFile" runat="server" AutoGenerateColumns="False" OnItemDataBound="grdAllLicense_OnItemDataBound">
        <Columns>
            <asp:BoundColumn />
        </Columns>
    </asp:DataGrid>
    <asp:Panel ID="pnSublicenseManagementTest" runat="server"></asp:Panel>
    <asp:Label ID="lblSublicenseManagementTestInstruction" runat="server" />
    <asp:Label ID="lblObjectId" runat="server" Text="License file id:" />
    <asp:TextBox ID="txtBoxObjectId" runat="server" />
    <asp:LinkButton ID="btnGo" runat="server" Text="btn Go" OnClick="btnGo_OnClick" />
    <asp:Panel ID="pnResult" runat="server"></asp:Panel>
    <asp:Label ID="lblResult" runat="server" />
    <asp:Panel ID="pnResultValue" runat="server"></asp:Panel>
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="lblLicenseStatus" runat="server" />
    <asp:Label ID="lblWorkgroupByLicenseId" runat="server" />
    <asp:DataGrid ID="grdWorkgroups" runat="server" AutoGenerateColumns="False" OnItemDataBound="grdWorkgroups_OnItemDataBound">
        <Columns>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblWorkgroupId" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblWorkgroupName" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblParentWorkgroupId" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:Label ID="lblSubjectByHomeworkgroupId" runat="server" />
    <asp:DataGrid ID="grdSubjects" runat="server" AutoGenerateColumns="False" OnItemDataBound="grdSubjects_OnItemDataBound">
        <Columns>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblSubjectId" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblSubjectName" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblHomeWorkgroupId" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:Label ID="lblLicenseAdmin" runat="server" />
    <asp:DataGrid ID="grdLicenseAdmin" runat="server" AutoGenerateColumns="False" OnItemDataBound="grdLicenseAdmin_OnItemDataBound">
        <Columns>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblAdminSubjectId" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblAdminSubjectName" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblAdminWorkgroupId" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblAdminRole" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblAdminEmail" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:Label ID="lblSysAdmin" runat="server" />
    <asp:DataGrid ID="grdSysAdmin" runat="server" AutoGenerateColumns="False" OnItemDataBound="grdSysAdmin_OnItemDataBound">
        <Columns>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblSysAdminSubjectId" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblSysAdminSubjectName" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblSystemRole" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblSysAdminEmail" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:Label ID="lblLicenseCount" runat="server" />
    <asp:DataGrid ID="grdLicenseCount" runat="server" AutoGenerateColumns="False" OnItemDataBound="grdLicenseCount_OnItemDataBound">
        <Columns>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblLicenseType" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblLevel" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblActualCount" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblUserCount" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblSublicenseCount" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblBalanceCount" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:Label ID="lblRemarks" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
</form>
</body>
</html>
