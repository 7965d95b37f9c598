<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ConfigurationSettings.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.ConfigurationSettings" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblTitle" runat="server" />
    <asp:Label ID="lblError" runat="server" />
    <asp:GridView ID="gvSettings" runat="server" AutoGenerateColumns="False" DataKeyNames="EntryName" OnRowCommand="gvSettings_RowCommand" OnRowDataBound="gvSettings_RowDataBound">
        <Columns>
            <asp:BoundField DataField="EntryName" HeaderText="Setting" />
            <asp:TemplateField HeaderText="Text"><ItemTemplate><asp:TextBox ID="txtStringParam1" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Number"><ItemTemplate><asp:TextBox ID="txtIntParam1" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField HeaderText="Inherited"><ItemTemplate><asp:Label ID="lblInherited" runat="server" /></ItemTemplate></asp:TemplateField>
            <asp:TemplateField><ItemTemplate><asp:LinkButton ID="cmdSave" runat="server" Text="Save" CommandName="SaveSetting" /></ItemTemplate></asp:TemplateField>
        </Columns>
    </asp:GridView>
    <asp:HyperLink ID="lnkBack" runat="server" Text="Back" />
</form>
</body>
</html>
