<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DistListCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.DistributionLists.DistListCtrl" %>
    <asp:Literal ID="lit_Title" runat="server" />
    <asp:DataGrid ID="grd_users" runat="server" AutoGenerateColumns="False">
        <Columns>
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="hplCopyEmail" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <asp:LinkButton ID="cmd_AddNew" runat="server" Text="Add New" OnClick="cmd_AddNew_Click" />
