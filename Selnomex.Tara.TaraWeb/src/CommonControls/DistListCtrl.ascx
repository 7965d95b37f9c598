<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="DistListCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.DistListCtrl" %>
<h3><asp:Literal ID="lit_Title" runat="server" /></h3>
<asp:Label ID="Label1" runat="server" Text="Lists: " />
<asp:RadioButton ID="rdo_Personal" runat="server" GroupName="ListType" Text="Personal" Checked="True" AutoPostBack="True" OnCheckedChanged="rdo_Personal_CheckedChanged" />
<asp:RadioButton ID="rdo_Shared" runat="server" GroupName="ListType" Text="Shared" AutoPostBack="True" OnCheckedChanged="rdo_Shared_CheckedChanged" />
<asp:Label ID="Label2" runat="server" Text="List: " />
<asp:DropDownList ID="cbo_Lists" runat="server" DataTextField="Title" DataValueField="ObjectId" AutoPostBack="True" OnSelectedIndexChanged="cbo_Lists_SelectedIndexChanged" />
<asp:DataGrid ID="grd_ListEntries" runat="server" AutoGenerateColumns="False" ShowFooter="True" OnPreRender="grd_ListEntries_PreRender">
    <Columns>
        <asp:TemplateColumn>
            <ItemTemplate><asp:CheckBox ID="chk_Selected" runat="server" Checked="True" /></ItemTemplate>
        </asp:TemplateColumn>
        <asp:BoundColumn DataField="FullName" HeaderText="Name" />
        <asp:BoundColumn DataField="Role" HeaderText="Role" />
    </Columns>
</asp:DataGrid>
<input type="button" id="cmd_SelectAll" runat="server" value="Select all" />
<input type="button" id="cmd_DeselectAll" runat="server" value="Deselect all" />
<asp:Button ID="cmd_Add" runat="server" Text="Add" OnClick="cmd_Add_Click" />
