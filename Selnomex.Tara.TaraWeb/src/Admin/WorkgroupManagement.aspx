<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="WorkgroupManagement.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Admin.WorkgroupManagement" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<%@ Register TagPrefix="uc" TagName="SystemIsBusy" Src="~/SystemIsBusy.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <tb:StyleTag ID="StyleTag1" runat="server" />
    <tb:StyleTag ID="StyleTag2" runat="server" />
    <tb:ScriptTag ID="ScriptTag1" runat="server" />
    <tb:ScriptTag ID="ScriptTag2" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Literal ID="litBreadcrumbTrail" runat="server" />
    <asp:Label ID="lbl_Success" runat="server" Text="The workgroup has been deleted." />
    <asp:Label ID="lbl_NoAdminPermission" runat="server" Text="You do not have permission to manage this workgroup." />
    <asp:Label ID="Label2" runat="server" />
    <asp:DataGrid ID="grd_workgroups" runat="server" AutoGenerateColumns="False" DataKeyField="ObjectId">
        <Columns>
            <asp:HyperLinkColumn Text="Open" DataNavigateUrlField="ObjectId" DataNavigateUrlFormatString="WorkgroupManagement.aspx?workgroupid={0}" />
            <asp:BoundColumn DataField="WorkgroupTreeDisplayText" />
            <asp:BoundColumn DataField="TotalSubWorkgroups" />
            <asp:BoundColumn />
            <asp:BoundColumn />
            <asp:BoundColumn DataField="ObjectId" />
        </Columns>
    </asp:DataGrid>
    <asp:Panel ID="pnl_WorkgroupManagement" runat="server"></asp:Panel>
    <asp:LinkButton ID="cmd_WorkgroupReviewTypes" runat="server" Text="Workgroup Review Types" OnClick="cmd_WorkgroupReviewTypes_Click" />
    <asp:LinkButton ID="cmd_WorkgroupSettings" runat="server" Text="Workgroup Settings" OnClick="cmd_WorkgroupSettings_Click" />
    <asp:LinkButton ID="cmd_WorkgroupMetrics" runat="server" Text="Workgroup Metrics" OnClick="cmd_WorkgroupMetrics_Click" />
    <asp:LinkButton ID="cmd_WorkgroupEdit" runat="server" Text="Workgroup Edit" OnClick="cmd_WorkgroupEdit_Click" />
    <asp:HyperLink ID="hplCopyEmail" runat="server" Text="hpl Copy Email" />
    <asp:LinkButton ID="cmd_WorkgroupLicense" runat="server" Text="Workgroup License" OnClick="cmd_WorkgroupLicense_Click" />
    <asp:LinkButton ID="cmd_WorkgroupDelete" runat="server" Text="Workgroup Delete" OnClick="cmd_WorkgroupDelete_Click" />
    <asp:HiddenField ID="hdnMsgConfirmDeleteWorkgroup" runat="server" />
    <asp:HiddenField ID="hdnMsgConfirmDeleteTaskgroup" runat="server" />
    <li id="li_AddNew" runat="server">
        <asp:LinkButton ID="cmd_AddNew" runat="server" Text="Add New" OnClick="cmd_AddNew_Click" />
    </li>
    <li id="li_Members" runat="server"></li>
    <asp:LinkButton ID="cmd_WorkgroupMembers" runat="server" Text="Workgroup Members" OnClick="cmd_WorkgroupMembers_Click" />
    <li id="li_Back" runat="server"></li>
    <asp:LinkButton ID="cmd_WorkgroupBack" runat="server" Text="Workgroup Back" OnClick="cmd_WorkgroupBack_Click" />
    <asp:Label ID="lbl_TaskgroupSuccess" runat="server" />
    <div id="div_taskgroup" runat="server"></div>
    <asp:Label ID="Label4" runat="server" />
    <asp:DataGrid ID="grd_taskgroups" runat="server" AutoGenerateColumns="False">
        <Columns>
            <asp:BoundColumn DataField="WorkgroupName" />
            <asp:BoundColumn DataField="DescriptionNote" />
            <asp:ButtonColumn Text="Edit" CommandName="Edit" />
            <asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="hplCopyEmail" runat="server" Text="Copy email" /></ItemTemplate></asp:TemplateColumn>
            <asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="btnDeleteWorkgroup" runat="server" Text="Delete" OnCommand="btnDeleteWorkgroup_OnCommand" /></ItemTemplate></asp:TemplateColumn>
            <asp:BoundColumn />
            <asp:TemplateColumn Visible="False"><ItemTemplate><asp:Label ID="hdnWorkgroupId" runat="server" /></ItemTemplate></asp:TemplateColumn>
        </Columns>
    </asp:DataGrid>
    <ul id="ul_taskgroup" runat="server"></ul>
    <li id="li_AddNewTaskgroup" runat="server">
        <asp:LinkButton ID="cmd_AddNewTaskgroup" runat="server" Text="Add New Taskgroup" OnClick="cmd_AddNewTaskgroup_Click" />
    </li>
    <uc:SystemIsBusy ID="ctl_SystemIsBusy" runat="server" />
</form>
</body>
</html>
