<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UserWorkgroups.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.UserWorkgroups" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="lbl_ErrorMessage" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:DataGrid ID="grd_workgroups" runat="server" AutoGenerateColumns="False" OnItemDataBound="grd_workgroups_ItemDataBound">
        <Columns>
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:TemplateColumn><ItemTemplate><asp:DropDownList ID="cbo_SelleTraRoles" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:CheckBox ID="chk_Monitor" runat="server" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:CheckBox ID="chk_Delegator" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:LinkButton ID="cmd_Save" runat="server" Text="Save" OnClick="cmd_Save_Click" />
    <asp:HyperLink ID="lnk_Close" runat="server" NavigateUrl="javascript:window.close();" Text="Close" />
</form>
</body>
</html>
