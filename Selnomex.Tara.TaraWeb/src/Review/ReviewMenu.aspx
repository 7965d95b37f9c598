<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReviewMenu.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ReviewMenu" %>
<%@ Register TagPrefix="taracode" Namespace="Selnomex.Tara.TaraWeb.Code" Assembly="Selnomex.Tara.TaraWeb" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<input type="hidden" id="hid_ParagraphId" runat="server" />
<input type="hidden" id="hid_DocumentId" runat="server" />
<input type="hidden" id="hid_DocumentPart" runat="server" />
<input type="hidden" id="hid_Section" runat="server" />
<input type="hidden" id="hid_ShowComments" runat="server" />
<asp:Label ID="lbl_ReviewWarning" runat="server" CssClass="errorlabel" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="NavigatorUpdatePanel" runat="server"><ContentTemplate>
<taracode:ReviewNavigatorCtrl ID="ctl_ReviewNavigatorCtrl" runat="server">
  <ActiveDocumentTemplate><asp:Image ID="img_ActiveDocNewWindow" runat="server" Visible="false" /> <b><%# Container.Item.Title %></b></ActiveDocumentTemplate>
  <InactiveDocumentTemplate><asp:Image ID="img_InactiveDocNewWindow" runat="server" Visible="false" /> <asp:LinkButton ID="lnk_SelectDocument1" runat="server" CommandName="SelectDocument" CommandArgument='<%# Container.Item.ObjectId %>' Text='<%# Container.Item.Title %>' /></InactiveDocumentTemplate>
  <ActiveSectionTemplate><b><%# Container.Label %></b></ActiveSectionTemplate>
  <InactiveSectionTemplate><asp:LinkButton ID="lnk_SelectSection" runat="server" CommandName="SelectSection" CommandArgument='<%# Container.SectionId %>' Text='<%# Container.Label %>' /></InactiveSectionTemplate>
  <CommentTemplate><asp:PlaceHolder ID="pnl_navComments" runat="server" /></CommentTemplate>
</taracode:ReviewNavigatorCtrl>
<asp:Button ID="btn_forcepostback" runat="server" Text="Reload" OnClick="btn_forcepostback_Click" style="display:none" />
<asp:Button ID="btn_UpdateNavigation" runat="server" Text="Update navigation" OnClick="btn_UpdateNavigation_Click" style="display:none" />
</ContentTemplate></asp:UpdatePanel>
<asp:Label ID="lbl_LicenseText" runat="server" />
<table><tr id="tr_LegalNotices" runat="server"><td><asp:Literal ID="lit_Version" runat="server" /></td></tr></table>
</form>
</body>
</html>
