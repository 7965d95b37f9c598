<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowBookmark.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowBookmark" %>
<%@ Register TagPrefix="tara" TagName="TabStripCtrl" Src="~/CommonControls/TabStripCtrl.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<tara:TabStripCtrl ID="tab_Action" runat="server" />
<asp:Literal ID="lit_DocumentName2" runat="server" />
<asp:Literal ID="lit_DocumentName" runat="server" />
<asp:Literal ID="lit_paragraphId" runat="server" />
<asp:HiddenField ID="txt_Tabbed" runat="server" />
<asp:LinkButton ID="lnk_Refresh" runat="server" Text="Refresh" OnClick="lnk_Refresh_Click" />
<asp:Panel ID="pnl_Bookmark" runat="server" />
<asp:Literal ID="lit_Title" runat="server" />
<asp:Label ID="lbl_ErrMesgTitle" runat="server" />
<asp:TextBox ID="txt_Title" runat="server" />
<asp:CheckBox ID="chk_PublicView" runat="server" />
<asp:Literal ID="lit_PublicView" runat="server" />
<asp:Literal ID="lit_Text" runat="server" />
<asp:Label ID="lbl_ErrMesgText" runat="server" />
<div id="divTabletButtonLocation" runat="server"></div>
<li id="li_NewOk_Tablet" runat="server"></li>
<asp:LinkButton ID="lnk_NewOk_Tablet" runat="server" Text="OK" OnClick="lnk_NewOk_Click" />
<asp:LinkButton ID="lnk_NewCancel_Tablet" runat="server" Text="Cancel" OnClick="lnk_NewCancel_Click" />
<li id="li_NewApply_Tablet" runat="server"></li>
<asp:LinkButton ID="lnk_NewApply_Tablet" runat="server" Text="Apply" OnClick="lnk_NewApply_Click" />
<li id="li_Cancel_Tablet" runat="server"></li>
<asp:LinkButton ID="lnk_Cancel_Tablet" runat="server" Text="Cancel" />
<asp:TextBox ID="txt_Text" runat="server" />
<li id="li_NewOk" runat="server"></li>
<asp:LinkButton ID="lnk_NewOk" runat="server" Text="OK" OnClick="lnk_NewOk_Click" />
<li id="li_NewCancel" runat="server"></li>
<asp:LinkButton ID="lnk_NewCancel" runat="server" Text="Cancel" OnClick="lnk_NewCancel_Click" />
<li id="li_NewApply" runat="server"></li>
<asp:LinkButton ID="lnk_NewApply" runat="server" Text="Apply" OnClick="lnk_NewApply_Click" />
<li id="li_Cancel" runat="server"></li>
<asp:LinkButton ID="lnk_Cancel" runat="server" Text="Cancel" />
<asp:Panel ID="pnl_PopupCloseButton" runat="server" />
<asp:LinkButton ID="lnk_PrevBookmark" runat="server" Text="Previous bookmark" OnClick="lnk_PrevBookmark_Click" />
<asp:Label ID="lbl_NavByBookmark" runat="server" />
<asp:LinkButton ID="lnk_NextBookmark" runat="server" Text="Next bookmark" OnClick="lnk_NextBookmark_Click" />
<asp:Literal ID="lit_OtherBookmarks" runat="server" />
<asp:Repeater ID="rep_Bookmarks" runat="server">
  <ItemTemplate>
    <div><b><%# Eval("Title") %></b> <%# Eval("SubjectFullName") %>
      <asp:LinkButton ID="lnk_Edit" runat="server" CommandName="Edit" CommandArgument='<%# Eval("ObjectId") %>' Text="Edit" />
      <asp:LinkButton ID="lnk_Delete" runat="server" CommandName="Delete" CommandArgument='<%# Eval("ObjectId") %>' Text="Delete" />
      <asp:LinkButton ID="lnk_Convert" runat="server" CommandName="ConvertToComment" CommandArgument='<%# Eval("ObjectId") %>' Text="Convert to comment" />
    </div>
    <br id="breaker" runat="server" />
    <div><%# Eval("BookmarkText") %></div>
  </ItemTemplate>
</asp:Repeater>
</form>
</body>
</html>
