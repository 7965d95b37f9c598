<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Comment_AcceptCloseAll.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CommentSelectorAcceptCloseAll" %>
<h3><asp:Literal ID="lit_Title" runat="server" /></h3>
<asp:Label ID="Label3" runat="server" Text="Action: " />
<asp:DropDownList ID="cbo_Action" runat="server" AutoPostBack="True" OnSelectedIndexChanged="cbo_Action_SelectedIndexChanged" />
<asp:DropDownList ID="cbo_Reason" runat="server" />
<asp:PlaceHolder ID="pnl_CommentCategory" runat="server">
    <asp:CheckBox ID="chkChangeCategory" runat="server" Text="Change category" AutoPostBack="True" OnCheckedChanged="chkChangeCategory_CheckedChanged" />
    <asp:DropDownList ID="cbo_commentCategoryText" runat="server" />
</asp:PlaceHolder>
<asp:PlaceHolder ID="plc_commentWindowEdit" runat="server" />
<asp:Label ID="lbl_ErrMesgComment2" runat="server" CssClass="errorlabel" />
<asp:TextBox ID="txt_CommentText" runat="server" TextMode="MultiLine" Rows="4" />
<asp:Panel ID="pnl_ParagraphText" runat="server">
    <asp:Label ID="Label1" runat="server" Text="Paragraph text" />
    <asp:Label ID="lbl_ErrMesgPara2" runat="server" CssClass="errorlabel" />
    <asp:TextBox ID="txt_ParagraphText" runat="server" TextMode="MultiLine" Rows="8" />
    <asp:Panel ID="pnl_ShrinkButtons" runat="server">
        <asp:LinkButton ID="lnk_ExpandEdit" runat="server" Text="+" OnClick="lnk_ExpandEdit_Click" />
        <asp:LinkButton ID="lnk_ShrinkEdit" runat="server" Text="-" OnClick="lnk_ShrinkEdit_Click" />
    </asp:Panel>
</asp:Panel>
<asp:TextBox ID="txt_ParaHidden" runat="server" style="display:none" />
<asp:LinkButton ID="lnk_Ok" runat="server" Text="OK" OnClick="lnk_Ok_Click" />
<asp:LinkButton ID="lnk_Accept" runat="server" Text="Accept" OnClick="lnk_Accept_Click" />
<asp:LinkButton ID="lnk_Cancel" runat="server" Text="Cancel" OnClick="lnk_Cancel_Click" />
