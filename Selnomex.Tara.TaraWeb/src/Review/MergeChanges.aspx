<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="MergeChanges.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.MergeChanges" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:Panel ID="pnl_EditText" runat="server" />
<asp:Label ID="lbl_ErrMesgPara" runat="server" />
<asp:TextBox ID="txt_ParagraphText" runat="server" TextMode="MultiLine" />
<asp:Panel ID="pnl_CommentCategoryText" runat="server" />
<asp:DropDownList ID="cbo_commentCategoryText" runat="server" />
<asp:PlaceHolder ID="plc_CommentWindowEdit" runat="server" />
<asp:LinkButton ID="lnk_RefreshResult" runat="server" Text="Refresh merge result" OnClick="lnk_RefreshResult_Click" />
<asp:Literal ID="lit_MergeResult" runat="server" />
<asp:Panel ID="Pnl_Buttons" runat="server" />
<asp:Repeater ID="rep_Threads" runat="server">
  <ItemTemplate>
    <div><asp:CheckBox ID="chk_Include" runat="server" AutoPostBack="true" /> <%# Eval("SubjectFullName") %> <%# Eval("CreateDate") %></div>
    <div><%# Eval("ParagraphTextMarkup") %></div>
  </ItemTemplate>
</asp:Repeater>
<asp:LinkButton ID="lnk_ApplyAccept" runat="server" Text="Merge and accept" OnClick="lnk_ApplyAccept_Click" />
<asp:LinkButton ID="lnk_Ok" runat="server" Text="OK" OnClick="lnk_Ok_Click" />
<asp:LinkButton ID="lnk_Cancel" runat="server" Text="Cancel" OnClick="lnk_Cancel_Click" />
<asp:Panel ID="pnl_Accept" runat="server" />
<asp:Label ID="lbl_ErrMesgComment" runat="server" />
<asp:TextBox ID="txt_CommentText" runat="server" TextMode="MultiLine" />
<asp:Label ID="lbl_ErrMesgReconcile" runat="server" />
<asp:DropDownList ID="cbo_Reason" runat="server" />
<asp:TextBox ID="txt_ReconcileText" runat="server" TextMode="MultiLine" />
<asp:PlaceHolder ID="plc_CommentWindowEditMergeResult" runat="server" />
<asp:LinkButton ID="lnk_Accept" runat="server" Text="Accept" OnClick="lnk_Accept_Click" />
<asp:LinkButton ID="lnk_ApplyCancel" runat="server" Text="Undo merge" OnClick="lnk_ApplyCancel_Click" />
<asp:LinkButton ID="lnk_ForceOk" runat="server" Text="Merge anyway" OnClick="lnk_ForceOk_Click" />
<asp:TextBox ID="txt_ParaHidden" runat="server" />
</form>
</body>
</html>
