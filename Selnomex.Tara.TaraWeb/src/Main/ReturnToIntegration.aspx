<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ReturnToIntegration.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.ReturnToIntegration" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" Text="The review has been deleted or its ownership has been transferred. Return to the integrated system to go on." />
    <asp:Label ID="lbl_SecurityChange" runat="server" Text="Your role in the workgroup has changed. Return to the integrated system and open the review again." />
    <asp:Label ID="lbl_CurrentWorkgroupChange" runat="server" Text="Your current workgroup has changed. Return to the integrated system and open the review again." />
</form>
</body>
</html>
