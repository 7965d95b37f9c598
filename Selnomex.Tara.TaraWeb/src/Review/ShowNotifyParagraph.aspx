<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowNotifyParagraph.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowNotifyParagraph" %>
<%@ Register TagPrefix="tara" TagName="TabStripCtrl" Src="~/CommonControls/TabStripCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<tara:TabStripCtrl ID="tab_Action" runat="server" />
<asp:Literal ID="lit_DocumentName2" runat="server" />
<asp:Label ID="Label1" runat="server" />
<asp:Literal ID="lit_DocumentName" runat="server" />
<asp:Literal ID="lit_paragraphId" runat="server" />
<asp:HiddenField ID="txt_Tabbed" runat="server" />
<asp:Label ID="lbl_ErrMesg" runat="server" />
<asp:Panel ID="pnl_MainScreen" runat="server" />
<asp:Label ID="Label2" runat="server" Text="Subject:" />
<asp:TextBox ID="txt_Subject" runat="server" />
<asp:Label ID="Label3" runat="server" />
<div id="divTabletButtonLocation" runat="server"></div>
<div id="Tbl_Buttons_Tablet" runat="server"></div>
<asp:LinkButton ID="lnk_Send_Tablet" runat="server" Text="Send" OnClick="lnk_Send_Click" />
<div id="plc_NewCancel_Tablet" runat="server"></div>
<asp:LinkButton ID="lnk_NewCancel_Tablet" runat="server" Text="Cancel" OnClick="lnk_NewCancel_Click" />
<div id="plc_Cancel_Tablet" runat="server"></div>
<asp:LinkButton ID="lnk_Cancel_Tablet" runat="server" Text="Cancel" />
<asp:TextBox ID="txt_Description" runat="server" />
<asp:Label ID="Label4" runat="server" />
<asp:DataGrid ID="grd_Participants" runat="server" AutoGenerateColumns="false" DataKeyField="SubjectId">
  <Columns>
    <asp:TemplateColumn><ItemTemplate><asp:CheckBox ID="chk_Selected" runat="server" /></ItemTemplate></asp:TemplateColumn>
    <asp:BoundColumn DataField="FullNameAndSubteam" />
    <asp:BoundColumn DataField="Role" />
  </Columns>
</asp:DataGrid>
<input type="button" id="cmd_SelectAll" runat="server" />
<input type="button" id="cmd_SelectAllDelegate" runat="server" />
<input type="button" id="cmd_DeselectAll" runat="server" />
<div id="Tbl_Buttons" runat="server"></div>
<asp:LinkButton ID="lnk_Send" runat="server" Text="Send" OnClick="lnk_Send_Click" />
<div id="plc_NewCancel" runat="server"></div>
<asp:LinkButton ID="lnk_NewCancel" runat="server" Text="Cancel" OnClick="lnk_NewCancel_Click" />
<div id="plc_Cancel" runat="server"></div>
<asp:LinkButton ID="lnk_Cancel" runat="server" Text="Cancel" />
<div id="pnl_Done" runat="server"></div>
<asp:Label ID="Label5" runat="server" />
<asp:LinkButton ID="lnk_Close" runat="server" Text="Close" />
</form>
</body>
</html>
