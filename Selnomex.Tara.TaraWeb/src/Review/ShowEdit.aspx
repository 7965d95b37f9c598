<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowEdit.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowEdit" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:Literal ID="lit_Header" runat="server" />
<asp:Literal ID="lit_paragraphId" runat="server" />
<asp:Label ID="lbl_ErrMesg" runat="server" />
<asp:TextBox ID="txt_Title" runat="server" />
<asp:TextBox ID="txt_Description" runat="server" TextMode="MultiLine" />
<asp:LinkButton ID="lnk_Save" runat="server" Text="Save" OnClick="lnk_Save_Click" />
</form>
</body>
</html>
