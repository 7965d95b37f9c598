<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="UserWarnings.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.UserWarnings" %>
<asp:Label ID="lbl_LicenseExpiryWarning" runat="server" Visible="false" />
<asp:Panel ID="pnl_ReviewEmailWarning" runat="server" Visible="false">
    <asp:Label ID="Label1" runat="server" Text="E-mails could not be sent for these reviews: " />
    <asp:Literal ID="lit_EmailReviewNames" runat="server" />
</asp:Panel>
<asp:Panel ID="pnl_DocPreparationWarning" runat="server" Visible="false">
    <asp:Label ID="Label2" runat="server" Text="Documents could not be prepared for these reviews: " />
    <asp:Literal ID="lit_DocReviewNames" runat="server" />
</asp:Panel>
<asp:Panel ID="pnl_TemplateDocPreparationWarning" runat="server" Visible="false">
    <asp:Label ID="lblTemplateDocPreparationWarning" runat="server" Text="Documents could not be prepared for these templates: " />
    <asp:Literal ID="litTemplateDocPreparationWarning" runat="server" />
</asp:Panel>
<asp:Panel ID="pnl_AdminEmailWarning" runat="server" Visible="false">
    <asp:Label ID="Label3" runat="server" Text="The administrator e-mail could not be sent." />
</asp:Panel>
<asp:LinkButton ID="lnk_ClearWarning" runat="server" Text="Clear warnings" OnClick="lnk_ClearWarning_Click" />
