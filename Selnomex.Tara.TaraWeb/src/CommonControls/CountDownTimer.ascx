<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CountDownTimer.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CountDownTimer" %>
<asp:Panel ID="pnCountDownTimer" runat="server">
    <asp:HiddenField ID="hdnLoginContextId" runat="server" />
    <asp:HiddenField ID="hdnReviewId" runat="server" />
    <asp:HiddenField ID="hdnDefaultDueDateTotalSeconds" runat="server" />
    <asp:HiddenField ID="hdnCountDownTimerRefreshPeriod" runat="server" />
    <asp:HiddenField ID="hdnReviewStatus" runat="server" />
    <asp:HiddenField ID="hdnRegionalLanguage" runat="server" />
    <asp:HiddenField ID="hdnShowCountDownTimer" runat="server" />
    <asp:HiddenField ID="hdnLangCountDownTimerOverdue" runat="server" Value="Overdue" />
</asp:Panel>
