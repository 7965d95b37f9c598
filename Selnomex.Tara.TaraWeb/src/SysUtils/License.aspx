<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="License.aspx.cs.cs" Inherits="Selnomex.Tara.TaraWeb.SysUtils.License" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Literal ID="lit_CustomerName" runat="server" />
    <asp:Panel ID="pn_TotalMasterLicense" runat="server"></asp:Panel>
    <asp:Label ID="lblWorkgroupTitle_MasterLicense" runat="server" />
    <table id="tblMasterLicenseSelleTra" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="lblSelleTraType" runat="server" />
    <asp:Label ID="lblSelleTraTitle" runat="server" />
    <asp:Label ID="Label20" runat="server" />
    <asp:Label ID="Label18" runat="server" />
    <asp:Label ID="Label21" runat="server" />
    <asp:Label ID="Label22" runat="server" />
    <asp:Label ID="lblMasterRemark" runat="server" />
    <asp:Label ID="Label23" runat="server" />
    <asp:Label ID="valMaster_StandardLicensed" runat="server" />
    <asp:Label ID="valMaster_StandardInSub" runat="server" />
    <asp:Label ID="valMaster_StandardInUse" runat="server" />
    <asp:Label ID="valMaster_StandardAvailable" runat="server" />
    <asp:Label ID="valMaster_StandardRemark" runat="server" />
    <asp:Label ID="Label24" runat="server" />
    <asp:Label ID="valMaster_EnhancedLicensed" runat="server" />
    <asp:Label ID="valMaster_EnhancedInSub" runat="server" />
    <asp:Label ID="valMaster_EnhancedInUse" runat="server" />
    <asp:Label ID="valMaster_EnhancedAvailable" runat="server" />
    <asp:Label ID="valMaster_EnhancedRemark" runat="server" />
    <asp:Label ID="Label25" runat="server" />
    <asp:Label ID="valMaster_PowerLicensed" runat="server" />
    <asp:Label ID="valMaster_PowerInSub" runat="server" />
    <asp:Label ID="valMaster_PowerInUse" runat="server" />
    <asp:Label ID="valMaster_PowerAvailable" runat="server" />
    <asp:Label ID="valMaster_PowerRemark" runat="server" />
    <asp:Label ID="Label26" runat="server" />
    <asp:Label ID="valMaster_TotalSelleTraAvailable" runat="server" />
    <asp:Panel ID="pn_MasterCompose" runat="server"></asp:Panel>
    <table id="tblMasterLicensePleaseCompose" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="lblPleaseComposeType" runat="server" />
    <asp:Label ID="lblPleaseComposeTitle" runat="server" />
    <asp:Label ID="lblLicensed2" runat="server" />
    <asp:Label ID="lblInSub2" runat="server" />
    <asp:Label ID="lblInUse2" runat="server" />
    <asp:Label ID="lblAvailable2" runat="server" />
    <asp:Label ID="lblTotalMasterRemark2" runat="server" />
    <asp:Label ID="Label32" runat="server" />
    <asp:Label ID="valMaster_ComposeLicensed" runat="server" />
    <asp:Label ID="valMaster_ComposeInSub" runat="server" />
    <asp:Label ID="valMaster_ComposeInUse" runat="server" />
    <asp:Label ID="valMaster_ComposeAvailable" runat="server" />
    <asp:Label ID="valMaster_ComposeRemark" runat="server" />
    <asp:Label ID="Label33" runat="server" />
    <asp:Label ID="valMaster_TotalPleaseComposeAvailable" runat="server" />
    <asp:Panel ID="pn_TotalSubLicense" runat="server"></asp:Panel>
    <asp:Label ID="lblTotalSubLicenseTitle" runat="server" />
    <table id="tblTotalSubLicenseSelleTra" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Label ID="lblTotalSubRemark" runat="server" />
    <asp:Label ID="Label7" runat="server" />
    <asp:Label ID="valTotalSub_StandardLicensed" runat="server" />
    <asp:Label ID="valTotalSub_StandardInUse" runat="server" />
    <asp:Label ID="valTotalSub_StandardAvailable" runat="server" />
    <asp:Label ID="valTotalSub_StandardRemark" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Label ID="valTotalSub_EnhancedLicensed" runat="server" />
    <asp:Label ID="valTotalSub_EnhancedInUse" runat="server" />
    <asp:Label ID="valTotalSub_EnhancedAvailable" runat="server" />
    <asp:Label ID="valTotalSub_EnhancedRemark" runat="server" />
    <asp:Label ID="Label9" runat="server" />
    <asp:Label ID="valTotalSub_PowerLicensed" runat="server" />
    <asp:Label ID="valTotalSub_PowerInUse" runat="server" />
    <asp:Label ID="valTotalSub_PowerAvailable" runat="server" />
    <asp:Label ID="valTotalSub_PowerRemark" runat="server" />
    <asp:Label ID="Label10" runat="server" />
    <asp:Label ID="valTotalSub_TotalSelleTraAvailable" runat="server" />
    <asp:Panel ID="pn_TotalSubCompose" runat="server"></asp:Panel>
    <table id="tblTotalSubLicensePleaseCompose" runat="server"><tr><td></td></tr></table>
    <asp:Label ID="Label11" runat="server" />
    <asp:Label ID="Label12" runat="server" />
    <asp:Label ID="Label13" runat="server" />
    <asp:Label ID="Label14" runat="server" />
    <asp:Label ID="Label15" runat="server" />
    <asp:Label ID="lblTotalSubRemark2" runat="server" />
    <asp:Label ID="Label16" runat="server" />
    <asp:Label ID="valTotalSub_ComposeLicensed" runat="server" />
    <asp:Label ID="valTotalSub_ComposeInUse" runat="server" />
    <asp:Label ID="valTotalSub_ComposeAvailable" runat="server" />
    <asp:Label ID="valTotalSub_ComposeRemark" runat="server" />
    <asp:Label ID="Label17" runat="server" />
    <asp:Label ID="valTotalSub_TotalPleaseComposeAvailable" runat="server" />
    <asp:Repeater ID="rptLicenseInfo" runat="server" OnPreRender="rptLicenseInfo_OnPreRender" OnItemDataBound="rptLicenseInfo_OnItemDataBound">
        <ItemTemplate><asp:Panel ID="pnLicenseSelleTra" runat="server" /> <asp:Panel ID="pnLicensePleaseCompose" runat="server" /> <asp:Label ID="lblWorkgroupTitle" runat="server" /> <asp:Label ID="lblSelleTraTitle" runat="server" /> <asp:Label ID="lblPleaseComposeTitle" runat="server" /> <asp:Label ID="tblLicenseSelleTra" runat="server" /> <asp:Label ID="tblLicensePleaseCompose" runat="server" /> <asp:Label ID="valStandardLicensed" runat="server" /> <asp:Label ID="valStandardInUse" runat="server" /> <asp:Label ID="valStandardAvailable" runat="server" /> <asp:Label ID="valStandardRemark" runat="server" /> <asp:Label ID="valEnhancedLicensed" runat="server" /> <asp:Label ID="valEnhancedInUse" runat="server" /> <asp:Label ID="valEnhancedAvailable" runat="server" /> <asp:Label ID="valEnhancedRemark" runat="server" /> <asp:Label ID="valPowerLicensed" runat="server" /> <asp:Label ID="valPowerInUse" runat="server" /> <asp:Label ID="valPowerAvailable" runat="server" /> <asp:Label ID="valPowerRemark" runat="server" /> <asp:Label ID="valTotalSelleTraAvailable" runat="server" /> <asp:Label ID="valComposeLicensed" runat="server" /> <asp:Label ID="valComposeInUse" runat="server" /> <asp:Label ID="valComposeAvailable" runat="server" /> <asp:Label ID="valComposeRemark" runat="server" /> <asp:Label ID="valTotalPleaseComposeAvailable" runat="server" /></ItemTemplate>
    </asp:Repeater>
    <asp:LinkButton ID="cmd_GenerateConfiguredRpt" runat="server" Text="Generate Configured Rpt" OnClick="cmd_GenerateConfiguredRpt_Click" />
    <asp:PlaceHolder ID="plcGenerateConfiguredCSVRpt" runat="server"></asp:PlaceHolder>
    <asp:LinkButton ID="cmd_GenerateConfiguredCSVRpt" runat="server" Text="Generate Configured CSVRpt" OnClick="cmd_GenerateConfiguredCSVRpt_Click" />
    <table><tr id="tr_ActiveUsersRpt" runat="server"><td></td></tr></table>
    <asp:LinkButton ID="cmd_GenerateActiveRpt" runat="server" Text="Generate Active Rpt" OnClick="cmd_GenerateActiveRpt_Click" />
    <asp:PlaceHolder ID="plcGenerateActiveCSVRpt" runat="server"></asp:PlaceHolder>
    <asp:LinkButton ID="cmd_GenerateActiveCSVRpt" runat="server" Text="Generate Active CSVRpt" OnClick="cmd_GenerateActiveCSVRpt_Click" />
    <asp:Label ID="lblLicenseTypeWarning" runat="server" />
</form>
</body>
</html>
