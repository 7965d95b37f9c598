<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SublicenseEdit.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.SublicenseEdit" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<%@ Register TagPrefix="uc" TagName="DateTimeSelector" Src="~/CommonControls/DateTimeSelector.ascx" %>
<html>
<head id="Head1" runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <asp:Label ID="lbl_title" runat="server" />
    <asp:Literal ID="litNavigationBreadcrumb" runat="server" />
    <asp:Label ID="lbl_Success" runat="server" />
    <asp:Label ID="lblError" runat="server" />
    <asp:Label ID="lbl_CustomerName" runat="server" Text="Customer name:" />
    <asp:TextBox ID="txt_CustomerName" runat="server" />
    <asp:Label ID="lbl_Workgroup" runat="server" />
    <asp:Literal ID="lit_Workgroup" runat="server" />
    <asp:Label ID="lbl_EndDate" runat="server" />
    <asp:Label ID="lbl_EndDateExpiryMessage" runat="server" Text="The sublicense stays valid until the end of the selected date." />
    <asp:Label ID="lbl_Date" runat="server" Text="Selected date:" />
    <asp:Literal ID="lit_EndDate" runat="server" />
    <uc:DateTimeSelector ID="ctl_DateTimeSelector" runat="server" />
    <asp:CheckBox ID="chkNoEndDate" runat="server" Text="chk No End Date" OnCheckedChanged="chkNoEndDate_OnCheckedChanged" AutoPostBack="True" />
    <asp:Label ID="lbl_ExpiryPurgePeriod" runat="server" />
    <asp:Label ID="lbl_ExpiryPurgePeriodToolTip" runat="server" Text="Days after the end date before purging (0 to 365):" />
    <asp:TextBox ID="txt_ExpiryPurgePeriod" runat="server" />
    <asp:CheckBox ID="chk_NoExpiryPurgePeriod" runat="server" Text="No Expiry Purge Period" OnCheckedChanged="chk_NoExpiryPurgePeriod_CheckedChanged" AutoPostBack="True" />
    <asp:Label ID="lbl_Evaluation" runat="server" Text="Evaluation:" />
    <asp:DropDownList ID="cbo_Evaluation" runat="server" OnSelectedIndexChanged="cbo_Evaluation_SelectedIndexChanged" AutoPostBack="True" />
    <asp:TextBox ID="txt_CustomEvaluationMessage" runat="server" />
    <asp:Label ID="lbl_Limits" runat="server" />
    <asp:Label ID="lbl_AvailableExplanation" runat="server" Text="Available shows the licenses the parent license has not yet assigned." />
    <asp:Label ID="lbl_SelleTra" runat="server" />
    <asp:Label ID="lbl_LicenseType" runat="server" />
    <asp:Literal ID="lit_LicenseType" runat="server" />
    <asp:Label ID="lbl_Available" runat="server" />
    <asp:Label ID="lbl_Standard" runat="server" />
    <asp:Literal ID="lit_Standard_Available" runat="server" />
    <asp:TextBox ID="txt_Standard" runat="server" />
    <asp:Label ID="lbl_Enhanced" runat="server" />
    <asp:Literal ID="lit_Enhanced_Available" runat="server" />
    <asp:TextBox ID="txt_Enhanced" runat="server" />
    <asp:Label ID="lbl_Power" runat="server" />
    <asp:Literal ID="lit_Power_Available" runat="server" />
    <asp:TextBox ID="txt_Power" runat="server" />
    <asp:Label ID="lbl_TotalAvailable" runat="server" />
    <asp:Literal ID="lit_TotalAvailable" runat="server" />
    <asp:Panel ID="pn_Compose" runat="server"></asp:Panel>
    <asp:Label ID="lbl_LimitsRule2" runat="server" Text="The number of document initiators cannot exceed the number available." />
    <asp:Label ID="lbl_PleaseCompose" runat="server" />
    <asp:Label ID="lbl_LicenseType2" runat="server" />
    <asp:Label ID="lbl_Named" runat="server" />
    <asp:Label ID="lbl_Available2" runat="server" />
    <asp:Label ID="lbl_DocumentInitiators" runat="server" />
    <asp:Literal ID="lit_DocInitiators" runat="server" />
    <asp:TextBox ID="txt_DocInitiators" runat="server" />
    <asp:Panel ID="pnFeatures" runat="server"></asp:Panel>
    <asp:Label ID="lblFeatures" runat="server" />
    <asp:Panel ID="pnFeature_Tablet" runat="server"></asp:Panel>
    <asp:CheckBox ID="chk_Feature_Tablet" runat="server" Text="Feature Tablet" />
    <asp:Panel ID="pnFeature_Delegation" runat="server"></asp:Panel>
    <asp:CheckBox ID="chk_Simple_Delegation" runat="server" Text="Simple Delegation" />
    <asp:Panel ID="pnFeature_ManagerialDelegation" runat="server"></asp:Panel>
    <asp:CheckBox ID="chk_Managerial_Delegation" runat="server" Text="Managerial Delegation" />
    <asp:Panel ID="pnFeature_Archive" runat="server">
        <asp:CheckBox ID="chk_Archive" runat="server" Text="Archive" />
    </asp:Panel>
    <li id="li_Save" runat="server">
        <asp:LinkButton ID="lnk_Save" runat="server" Text="Save" OnClick="lnk_Save_Click" />
    </li>
    <li id="li_Back" runat="server"></li>
    <asp:LinkButton ID="lnk_SublicenseEditBack" runat="server" Text="Sublicense Edit Back" OnClick="lnk_SublicenseEditBack_Click" />
</form>
</body>
</html>
