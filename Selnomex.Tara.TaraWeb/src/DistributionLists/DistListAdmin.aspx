<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DistListAdmin.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.DistributionLists.DistListAdmin" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<%@ Register TagPrefix="uc" TagName="DistListCtrl" Src="~/DistributionLists/DistListCtrl.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <tb:ScriptTag ID="ScriptTag1" runat="server" />
    <uc:DistListCtrl ID="ctl_PersonalLists" runat="server" />
    <uc:DistListCtrl ID="ctl_SharedLists" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" Text="Workgroup:" />
    <asp:DropDownList ID="cbo_Workgroups" runat="server" OnSelectedIndexChanged="cbo_Workgroups_SelectedIndexChanged" AutoPostBack="True" />
</form>
</body>
</html>
