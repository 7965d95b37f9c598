<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CommentSelector.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CommentSelector" %>
<%@ Register TagPrefix="tara" TagName="DateTimeSelector" Src="~/CommonControls/DateTimeSelector.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Comment selection</title></head>
<body>
<form id="Form1" runat="server">
<table>
    <tr id="tr_Document" runat="server">
        <td><asp:Label ID="Label1" runat="server" Text="Documents" /></td>
        <td>
            <asp:CheckBox ID="chk_Document" runat="server" Text="All" />
            <asp:Panel ID="pnl_Document" runat="server">
                <asp:DataList ID="dl_Documents" runat="server" DataKeyField="ObjectId">
                    <ItemTemplate><asp:CheckBox ID="chk_Document" runat="server" Text='<%# GetEncode(Eval("Title")) %>' /></ItemTemplate>
                </asp:DataList>
            </asp:Panel>
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label3" runat="server" Text="Status" /></td>
        <td>
            <asp:CheckBox ID="chk_Status" runat="server" Text="All" />
            <asp:Panel ID="pnl_Status" runat="server">
                <asp:CheckBox ID="chk_StatusOpen" runat="server" Text="Open" />
                <asp:CheckBox ID="chk_StatusAccepted" runat="server" Text="Accepted" />
                <asp:CheckBox ID="chk_StatusClosed" runat="server" Text="Closed" />
                <asp:CheckBox ID="chk_StatusMerged" runat="server" Text="Merged" />
            </asp:Panel>
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label4" runat="server" Text="Type" /></td>
        <td>
            <asp:CheckBox ID="chk_CommentType" runat="server" Text="All" />
            <asp:Panel ID="pnl_CommentType" runat="server">
                <asp:CheckBox ID="chk_TypeGeneral" runat="server" Text="General" />
                <asp:CheckBox ID="chk_TypeComment" runat="server" Text="Comment" />
                <asp:CheckBox ID="chk_TypeChange" runat="server" Text="Change" />
            </asp:Panel>
        </td>
    </tr>
    <tr id="tr_CommentCategory" runat="server">
        <td><asp:Label ID="Label5" runat="server" Text="Category" /></td>
        <td>
            <asp:CheckBox ID="chk_CommentCategory" runat="server" Text="All" />
            <asp:Panel ID="pnl_CommentCategory" runat="server">
                <asp:DataList ID="dl_CommentCategory" runat="server">
                    <ItemTemplate><asp:CheckBox ID="chk_CommentCategory" runat="server" Text='<%# GetEncode(Container.DataItem) %>' /></ItemTemplate>
                </asp:DataList>
            </asp:Panel>
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label6" runat="server" Text="Participants" /></td>
        <td>
            <asp:CheckBox ID="chk_Participant" runat="server" Text="All" />
            <table><tr id="tr_ChkDelegate" runat="server"><td><asp:CheckBox ID="chk_Delegate" runat="server" Text="My delegates" /></td></tr></table>
            <asp:Panel ID="pnl_Participant" runat="server">
                <asp:DataList ID="dl_Participants" runat="server" DataKeyField="SubjectId">
                    <ItemTemplate><asp:CheckBox ID="chk_Participant" runat="server" Text='<%# Eval("FullName") %>' /></ItemTemplate>
                </asp:DataList>
            </asp:Panel>
            <asp:RadioButton ID="rdo_MadeComment" runat="server" GroupName="Participation" Text="Made the comment" />
            <asp:RadioButton ID="rdo_Participated" runat="server" GroupName="Participation" Text="Made the comment or replied" />
        </td>
    </tr>
    <tr>
        <td><asp:Label ID="Label7" runat="server" Text="Date" /></td>
        <td>
            <asp:Panel ID="pnl_Date" runat="server">
                <asp:RadioButton ID="rdo_DateAll" runat="server" GroupName="Date" Text="All" />
                <asp:RadioButton ID="rdo_DateSince" runat="server" GroupName="Date" Text="Since" />
                <asp:DropDownList ID="cbo_RecentActivity" runat="server" DataTextField="Text" DataValueField="DateValue" />
                <asp:RadioButton ID="rdo_DateSpecified" runat="server" GroupName="Date" Text="Since the date" />
                <tara:DateTimeSelector ID="ctl_DateTimeSelector" runat="server" />
            </asp:Panel>
        </td>
    </tr>
</table>
<asp:Panel ID="pnl_TrackChange" runat="server">
    <asp:Label ID="Label8" runat="server" Text="Track changes" />
    <asp:CheckBox ID="chk_ShowTrackChange" runat="server" Text="Show track changes" />
</asp:Panel>
<asp:PlaceHolder ID="plc_CustomSelector" runat="server" />
<ul>
    <li id="li_AcceptCloseAll" runat="server">
        <asp:Label ID="Label9" runat="server" Text="Comments affected: " />
        <asp:Label ID="lbl_Result" runat="server" />
        <asp:LinkButton ID="lnk_Refresh" runat="server" Text="Refresh" OnClick="lnk_Refresh_Click" />
    </li>
    <li><asp:LinkButton ID="cmd_Ok" runat="server" Text="OK" OnClick="cmd_Ok_Click" /></li>
    <li><asp:HyperLink ID="cmd_Cancel" runat="server" NavigateUrl="javascript:window.close();" Text="Cancel" /></li>
</ul>
</form>
<script type="text/javascript">
<% if (_closeWindow) { %>
if (window.opener) window.opener.location.reload();
window.close();
<% } %>
</script>
</body>
</html>
