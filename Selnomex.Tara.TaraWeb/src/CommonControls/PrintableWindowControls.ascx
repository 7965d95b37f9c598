<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PrintableWindowControls.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.PrintableWindowControls" %>
<ul>
    <li><asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="javascript:window.print();"><asp:Label ID="Label1" runat="server" Text="Print" /></asp:HyperLink></li>
    <li id="li_saveas" runat="server"><asp:HyperLink ID="Hyperlink3" runat="server" NavigateUrl="javascript:document.execCommand('SaveAs');"><asp:Label ID="Label2" runat="server" Text="Save As" /></asp:HyperLink></li>
    <li id="li_close" runat="server"><asp:HyperLink ID="Hyperlink2" runat="server" NavigateUrl="javascript:window.close();"><asp:Label ID="Label3" runat="server" Text="Close" /></asp:HyperLink></li>
</ul>
