<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowReviewZone.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowReviewZone" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="Form1" runat="server">
<asp:Label ID="lbl_ErrMesg" runat="server" />
<asp:TextBox ID="txt_Title" runat="server" />
<asp:TextBox ID="txt_Description" runat="server" TextMode="MultiLine" />
<asp:TextBox ID="txt_StartParagraphId" runat="server" />
<asp:TextBox ID="txt_EndParagraphId" runat="server" />
<asp:LinkButton ID="lnk_Save" runat="server" Text="Save" OnClick="lnk_Save_Click" />
</form>
</body>
</html>
