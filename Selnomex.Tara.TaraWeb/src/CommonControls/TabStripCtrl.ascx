<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="TabStripCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.TabStripCtrl" %>
<ul class="tabstrip">
<asp:Repeater ID="Rep_TabItems" runat="server">
    <ItemTemplate>
        <li><asp:LinkButton ID="Lnk_SelectTab" runat="server" CssClass="tab" CommandArgument='<%# Eval("Id") %>'><asp:Image ID="Img_TabImage" runat="server" ImageUrl='<%# Eval("Icon") %>' Visible='<%# !string.IsNullOrEmpty((string)Eval("Icon")) %>' /><%# HttpUtility.HtmlEncode((string)Eval("Text")) %></asp:LinkButton></li>
    </ItemTemplate>
</asp:Repeater>
</ul>
