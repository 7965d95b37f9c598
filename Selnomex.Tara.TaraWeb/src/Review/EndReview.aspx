<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EndReview.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.EndReview" %>
<%@ Register TagPrefix="tara" TagName="ParticipantStatusCtrl" Src="~/CommonControls/ParticipantStatusCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:ValidationSummary ID="ValidationSummary1" runat="server" />
<tara:ParticipantStatusCtrl ID="ctl_ParticipantStatus" runat="server" OnParticipantStatusChanged="ctl_ParticipantStatus_OnParticipantStatusChanged" />
<asp:Panel ID="pnl_ParticipantMeanings" runat="server">
  <asp:Repeater ID="rpt_ExternalDocs" runat="server" OnItemDataBound="rpt_ExternalDocs_OnItemDataBound">
    <HeaderTemplate><table><tr id="tr_selectall" runat="server"><td><asp:CheckBox ID="chk_AllMeaningsSame" runat="server" /></td></tr></HeaderTemplate>
    <ItemTemplate><tr><td><asp:Image ID="ImgFormatName" runat="server" /> <asp:Label ID="lblFileName" runat="server" /></td><td><asp:DropDownList ID="cdo_Meaning" runat="server" /></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
  </asp:Repeater>
  <asp:CustomValidator ID="val_CheckDocMeaning" runat="server" OnServerValidate="val_CheckDocMeaning_OnServerValidate" />
</asp:Panel>
<asp:LinkButton ID="lnk_EndReview" runat="server" Text="End review" OnClick="lnk_EndReview_Click" />
</form>
</body>
</html>
