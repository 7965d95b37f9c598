<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SelfTest.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.SysUtils.SelfTest" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Panel ID="pnl_Initial" runat="server"></asp:Panel>
    <asp:Label ID="Label2" runat="server" Text="TinyMCE editor test:" />
    <asp:TextBox ID="txt_TinyMceTest" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:HyperLink ID="lnk_DownloadPdf" runat="server" NavigateUrl="~/Dynamic/DirectDownload/SelfTest/Test_pdf.pdf" Text="Download Pdf" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Button ID="cmd_PerformServerTest" runat="server" Text="Perform Server Test" OnClick="cmd_PerformServerTest_Click" />
    <asp:Label ID="Label5" runat="server" Text="Configuration entry name:" />
    <asp:TextBox ID="txtConfig" runat="server" />
    <asp:Button ID="cmd_DatabasePerformanceTest" runat="server" Text="Database Performance Test" OnClick="cmd_DatabasePerformanceTest_Click" />
    <asp:Panel ID="pnl_RunningServer" runat="server"></asp:Panel>
    <asp:Panel ID="pnl_Results" runat="server">
        <asp:Literal ID="lit_Results" runat="server" />
    </asp:Panel>
</form>
</body>
</html>
