<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DocumentSummaryCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.DocumentSummaryCtrl" %>
<h3><asp:Literal ID="lit_Header" runat="server" /></h3>
<div id="div_RU" runat="server"><asp:LinkButton ID="lnk_RU" runat="server" OnClick="lnk_RU_Click"><asp:Image ID="img_RU" runat="server" /></asp:LinkButton></div>
<div id="div_Comments" runat="server">
    <asp:DataGrid ID="grd_Comments" runat="server" AutoGenerateColumns="False" ShowFooter="True" OnItemDataBound="grd_Comments_ItemDataBound">
        <Columns>
            <asp:TemplateColumn HeaderText="Document">
                <ItemTemplate><asp:Image ID="ImgFormatName" runat="server" /> <%# Eval("DocName") %></ItemTemplate>
            </asp:TemplateColumn>
            <asp:TemplateColumn Visible="False">
                <ItemTemplate><asp:Label ID="lblRef" runat="server" /></ItemTemplate>
            </asp:TemplateColumn>
            <asp:BoundColumn DataField="Open" HeaderText="Open" />
            <asp:BoundColumn DataField="Accepted" HeaderText="Accepted" />
            <asp:BoundColumn DataField="Rejected" HeaderText="Closed" />
            <asp:BoundColumn DataField="Withdrawn" HeaderText="Withdrawn" />
            <asp:BoundColumn DataField="Merged" HeaderText="Merged" />
        </Columns>
    </asp:DataGrid>
</div>
