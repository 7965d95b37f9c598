<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditHistory.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.EditHistory" %>
<html>
<head><title></title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="lblPageTitle" runat="server" />
    <asp:Label ID="lblTitle" runat="server" />
    <asp:Label ID="lblDocumentId" runat="server" Text="Document:" />
    <asp:DropDownList ID="cbo_DocumentId" runat="server" OnSelectedIndexChanged="cbo_DocumentId_SelectedIndexChanged" OnDataBinding="cbo_DocumentId_DataBinding" OnDataBound="cbo_DocumentId_DataBound" AutoPostBack="True" />
    <asp:LinkButton ID="hpl_SelectComment" runat="server" Text="Select Comments" />
    <asp:Label ID="Label2" runat="server" />
    <asp:LinkButton ID="lnk_Refresh" runat="server" OnClick="lnk_Refresh_Click" Text="Refresh" />
    <asp:DataGrid ID="grd_EditHistory" runat="server" OnSelectedIndexChanged="grd_EditHistory_SelectedIndexChanged" OnItemDataBound="grd_EditHistory_ItemDataBound" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="Version" /><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="SubjectName" /><asp:BoundColumn DataField="UpdateDate" /><asp:BoundColumn DataField="LastUpdatedByName" /><asp:BoundColumn DataField="ModificationCount" /><asp:BoundColumn DataField="StatusDescription" /><asp:BoundColumn DataField="EditVersionId" /><asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="lnk_viewdoc" runat="server" Text="View" /><asp:Panel ID="pnl_LineBreak" runat="server"><br /></asp:Panel><asp:LinkButton ID="lnk_viewreport" runat="server" Text="Report" /></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
    <ul id="ul_Buttons" runat="server">
        <span id="plc_BackButton" runat="server">
            <asp:HyperLink ID="lnk_Back" runat="server" Text="Back" />
        </span>
    </ul>
</form>
</body>
</html>
