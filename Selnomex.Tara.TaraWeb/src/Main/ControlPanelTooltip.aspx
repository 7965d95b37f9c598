<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ControlPanelTooltip.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.ControlPanelTooltip" %>
<%@ Register TagPrefix="uc" TagName="ParticipantSummaryCtrl" Src="~/CommonControls/ParticipantSummaryCtrl.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <uc:ParticipantSummaryCtrl ID="ctl_ParticipantSummary" runat="server" />
</form>
</body>
</html>
