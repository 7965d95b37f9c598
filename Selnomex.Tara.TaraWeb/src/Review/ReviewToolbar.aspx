<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReviewToolbar.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ReviewToolbar" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<div id="div_Toolbar" runat="server"></div>
<button type="button" id="btn_Restore" runat="server"></button>
<button type="button" id="btn_Minimize" runat="server"></button>
<asp:PlaceHolder ID="plc_NavigateBy" runat="server" />
<asp:Label ID="Label1" runat="server" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="Label3" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:Label ID="Label9" runat="server" />
<asp:Label ID="Label10" runat="server" />
<button type="button" id="btn_DocumentUp" runat="server"></button>
<asp:Image ID="img_DocumentUp" runat="server" />
<button type="button" id="btn_DocumentDown" runat="server"></button>
<asp:Image ID="img_DocumentDown" runat="server" />
<asp:PlaceHolder ID="plc_DocumentMode" runat="server" />
<button type="button" id="btn_GeneralComment" runat="server"></button>
<button type="button" id="btn_ControlPanel" runat="server"></button>
<button type="button" id="btn_RecReport" runat="server"></button>
<button type="button" id="btn_ViewModeOriginal" runat="server"></button>
<button type="button" id="btn_Search" runat="server"></button>
<button type="button" id="btn_Publish" runat="server"></button>
<button type="button" id="btn_Refresh" runat="server"></button>
<asp:PlaceHolder ID="plc_SelectComment" runat="server" />
<asp:Label ID="Label5" runat="server" />
<asp:Label ID="Label6" runat="server" />
<asp:Label ID="Label7" runat="server" />
<asp:Label ID="Label8" runat="server" />
<button type="button" id="btn_SwitchViewMode" runat="server"></button>
<asp:Image ID="img_SwitchViewMode" runat="server" />
<button type="button" id="btn_SwitchTrackChange" runat="server"></button>
<asp:Image ID="img_SwitchTrackChange" runat="server" />
<button type="button" id="btn_Compare" runat="server"></button>
<button type="button" id="btn_Link" runat="server"></button>
<button type="button" id="btn_HideComments" runat="server"></button>
<asp:PlaceHolder ID="plc_custom_toolbarButton" runat="server" />
<asp:Repeater ID="rep_ViewModes" runat="server"><ItemTemplate><div><%# Eval("Description") %></div></ItemTemplate></asp:Repeater>
<asp:LinkButton ID="lnk_CancelViewMode" runat="server" Text="Cancel" />
<button type="button" id="btn_TrackNone" runat="server"></button>
<button type="button" id="btn_TrackOpen" runat="server"></button>
<button type="button" id="btn_TrackAccepted" runat="server"></button>
<asp:LinkButton ID="lnk_CancelTrackChange" runat="server" Text="Cancel" />
<button type="button" id="btn_NewInterface" runat="server"></button>
<button type="button" id="btn_Settings" runat="server"></button>
<button type="button" id="btn_Help" runat="server"></button>
<button type="button" id="btn_LeaveReview" runat="server"></button>
</form>
</body>
</html>
