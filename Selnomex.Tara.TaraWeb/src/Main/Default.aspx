<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main._Default" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<html>
<head><title></title>
    <tb:TagBlock ID="TagBlock1" runat="server" />
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <tb:StyleTag ID="StyleTag2" runat="server" />
    <tb:StyleTag ID="StyleTag3" runat="server" />
    <tb:ScriptTag ID="ScriptTag1" runat="server" />
    <tb:ScriptTag ID="ScriptTag2" runat="server" />
    <asp:Literal ID="ltrAdditionHeader" runat="server" />
</head>
<%-- The banner gets the shell's query string (action, reviewid, ...) and loads the menu and main frames. --%>
<frameset rows="<%= _rowHeight %>" border="0" frameborder="0">
    <frame name="banner" src="TopBanner.aspx?<%= HttpUtility.HtmlAttributeEncode(Request.QueryString.ToString()) %>" scrolling="no" noresize="noresize" />
    <frameset cols="200,*" border="0" frameborder="0">
        <frame name="menu" src="about:blank" />
        <frame name="main" src="about:blank" />
    </frameset>
    <noframes>
        <asp:Label ID="Label1" runat="server" />
        <asp:Literal ID="lit_DialogMessage" runat="server" />
    </noframes>
</frameset>
</html>
