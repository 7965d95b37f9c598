<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewReview4WithSubteam.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NewReview4WithSubteam" %>
<%@ Register TagPrefix="uc" TagName="SubteamCtrl" Src="~/SubteamCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TabStripCtrl" Src="~/CommonControls/TabStripCtrl.ascx" %>
<%@ Register TagPrefix="uc" TagName="ReviewMetricsValueCtrl" Src="~/CommonControls/ReviewMetricsValueCtrl.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <uc:TabStripCtrl ID="tab_Action" runat="server" />
    <asp:Literal ID="lit_Step" runat="server" />
    <asp:Label ID="lbl_Status" runat="server" />
    <asp:Panel ID="pnl_ReviewOption" runat="server" />
    <asp:Panel ID="pnl_TransferComments" runat="server">
        <asp:Label ID="CannotProgressToNextPhase" runat="server" Text="The review metrics must be filled in before the next phase." />
        <asp:CheckBox ID="chk_ProgressComplete" runat="server" Text="Start the next phase when all reviewers finish" />
        <asp:CheckBox ID="chk_ProgressEndDate" runat="server" Text="Start the next phase at the end date" />
        <asp:RadioButton ID="rdo_TransferAll" runat="server" Text="Transfer all comments" />
        <asp:RadioButton ID="rdo_TransferAccepted" runat="server" Text="Transfer accepted comments only" />
        <asp:RadioButton ID="rdo_TransferNone" runat="server" Text="Transfer no comments" />
    </asp:Panel>
    <asp:Label ID="Label2" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <div id="div_Offline" runat="server">
        <asp:Literal ID="lbl_Title2" runat="server" />
        <asp:CheckBox ID="chk_Download" runat="server" Text="Allow document download" />
    </div>
    <asp:Label ID="Label5" runat="server" />
    <table><tr id="tr_Offline" runat="server"><td>
        <asp:CheckBox ID="chk_Offline" runat="server" Text="Allow offline review" />
    </td></tr></table>
    <asp:Label ID="Label6" runat="server" />
    <asp:Panel ID="pnl_Independent" runat="server">
        <asp:CheckBox ID="chk_Independent" runat="server" Text="Independent review" />
    </asp:Panel>
    <asp:Label ID="Label7" runat="server" />
    <asp:Label ID="Label8" runat="server" />
    <asp:Panel ID="pnl_AllowProposedChange" runat="server">
        <asp:CheckBox ID="chk_AllowProposedChange" runat="server" Text="Allow proposed changes" />
    </asp:Panel>
    <asp:Label ID="Label26" runat="server" />
    <asp:Label ID="Label27" runat="server" />
    <asp:Panel ID="pnl_AllowSubReview" runat="server">
        <asp:CheckBox ID="chk_AllowSubReview" runat="server" Text="Allow sub-reviews" />
    </asp:Panel>
    <asp:Label ID="Label35" runat="server" />
    <asp:Label ID="Label36" runat="server" />
    <asp:Panel ID="pnl_AutoDelete" runat="server">
        <asp:CheckBox ID="chk_AutoDelete" runat="server" Text="Do not delete the review automatically" />
    </asp:Panel>
    <asp:Label ID="Label24" runat="server" />
    <asp:Label ID="Label25" runat="server" />
    <asp:Panel ID="pnl_Comparison" runat="server" />
    <asp:Label ID="Label9" runat="server" />
    <table><tr id="tr_Linked" runat="server"><td>
        <asp:Literal ID="lit_PreviousReview" runat="server" />
        <asp:LinkButton ID="lnk_Unlink" runat="server" OnClick="lnk_Unlink_Click" Text="Remove Link" />
    </td></tr></table>
    <asp:Label ID="Label10" runat="server" />
    <table><tr id="tr_Link" runat="server"><td>
        <asp:LinkButton ID="lnk_Link" runat="server" OnClick="lnk_Link_Click" Text="Link to a Previous Review" />
    </td></tr></table>
    <asp:Label ID="Label11" runat="server" />
    <table><tr id="tr_SelectLink" runat="server"><td>
        <asp:CheckBox ID="chk_InProgress" runat="server" OnCheckedChanged="chk_InProgress_CheckedChanged" AutoPostBack="True" Text="In progress" />
        <asp:CheckBox ID="chk_Closed" runat="server" OnCheckedChanged="chk_Closed_CheckedChanged" AutoPostBack="True" Text="Closed" />
        <asp:CheckBox ID="chk_Completed" runat="server" OnCheckedChanged="chk_Completed_CheckedChanged" AutoPostBack="True" Text="Completed" />
        <asp:CheckBox ID="chk_OwnedByOthers" runat="server" OnCheckedChanged="chk_OwnedByOthers_CheckedChanged" AutoPostBack="True" Text="Owned by others" />
        <asp:DataGrid ID="grd_PreviousReviews" runat="server" AutoGenerateColumns="False" DataKeyField="ObjectId"><Columns><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="OwnerFullName" /><asp:BoundColumn DataField="EndDate" /><asp:ButtonColumn CommandName="Select" Text="Select" /></Columns></asp:DataGrid>
        <asp:LinkButton ID="lnk_CancelLink" runat="server" OnClick="lnk_CancelLink_Click" Text="Cancel" />
    </td></tr></table>
    <asp:Label ID="Label12" runat="server" />
    <asp:Label ID="Label15" runat="server" />
    <table><tr id="tr_CompareDocs" runat="server"><td>
        <asp:CheckBox ID="chk_CompareDocs" runat="server" OnCheckedChanged="chk_CompareDocs_CheckedChanged" AutoPostBack="True" Text="Compare with the reference document" />
        <input type="hidden" id="txtCompareDoc" runat="server" />
    </td></tr></table>
    <asp:Label ID="Label13" runat="server" />
    <asp:Panel ID="pnl_Delegation" runat="server">
        <asp:Label ID="lbl_DelegationTitle" runat="server" />
        <asp:Label ID="lbl_AllowDelegate" runat="server" />
        <asp:CheckBox ID="chk_AllowDelegate" runat="server" Text="Allow participants to delegate" />
    </asp:Panel>
    <asp:Panel ID="pnl_MandatoryCategorization" runat="server">
        <table><tr id="Tr1" runat="server"><td>
            <asp:CheckBox ID="chk_MandatoryCategorization" runat="server" Text="Comments must be categorised" />
        </td></tr></table>
    </asp:Panel>
    <asp:Label ID="Label30" runat="server" />
    <asp:Label ID="Label31" runat="server" />
    <asp:Panel ID="pnl_AutoUpdateChangesFromMaster" runat="server">
        <asp:CheckBox ID="chk_AutoUpdateChanges" runat="server" Text="Update changes from the master review" />
    </asp:Panel>
    <asp:Label ID="Label33" runat="server" />
    <asp:Label ID="Label34" runat="server" />
    <asp:Panel ID="pnl_Zones" runat="server">
        <asp:HiddenField ID="hid_IsAnyReviewZoneExist" runat="server" />
        <asp:HiddenField ID="hid_IsAnyReviewZoneExist_Msg" runat="server" />
        <asp:Button ID="lnk_Copy" runat="server" OnClick="lnk_Copy_Click" Text="Copy Zones from Previous Phase" />
    </asp:Panel>
    <asp:HiddenField ID="txtSave" runat="server" />
    <asp:Panel ID="pnl_EmailOption" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Label ID="Label14" runat="server" />
    <asp:CheckBox ID="chk_Invitation" runat="server" Text="Send invitation emails" />
    <asp:Label ID="Label16" runat="server" />
    <asp:CheckBox ID="chk_Finished" runat="server" Text="Email the owner when everyone has finished" />
    <asp:Label ID="Label32" runat="server" />
    <asp:CheckBox ID="chk_Overdue" runat="server" Text="Send an email when the review is overdue" />
    <table><tr id="tr_NotifyEditContent" runat="server"><td>
        <asp:CheckBox ID="chk_NotifyEditContent" runat="server" Text="Send separate invitations to reviewers and contributors" />
    </td></tr></table>
    <asp:Label ID="Label17" runat="server" />
    <table><tr id="tr_NotifyEditAllocate" runat="server"><td>
        <asp:CheckBox ID="chk_NotifyEditAllocate" runat="server" Text="Notify when new editors or reviewers are allocated" />
    </td></tr></table>
    <asp:Label ID="Label18" runat="server" />
    <table><tr id="tr_NotifyEditPublish" runat="server"><td>
        <asp:CheckBox ID="chk_NotifyEditPublish" runat="server" Text="Notify when a new edition is published" />
    </td></tr></table>
    <asp:Label ID="Label19" runat="server" />
    <table><tr id="tr_NotifyEditRevise" runat="server"><td>
        <asp:CheckBox ID="chk_NotifyEditRevise" runat="server" Text="Notify about additional revisions" />
    </td></tr></table>
    <asp:Label ID="Label22" runat="server" />
    <asp:Label ID="Label20" runat="server" Text="First reminder:" />
    <asp:DropDownList ID="ddl_DaysOrHours1" runat="server" OnSelectedIndexChanged="ddl_DaysOrHours1_OnSelectedIndexChanged" AutoPostBack="True" />
    <asp:Label ID="lblDaysBeforeEnd1" runat="server" Text="Time before the end date:" />
    <asp:TextBox ID="txt_Reminder1" runat="server" />
    <asp:Label ID="Label21" runat="server" Text="Second reminder:" />
    <asp:DropDownList ID="ddl_DaysOrHours2" runat="server" OnSelectedIndexChanged="ddl_DaysOrHours2_OnSelectedIndexChanged" AutoPostBack="True" />
    <asp:Label ID="lblDaysBeforeEnd2" runat="server" Text="Time before the end date:" />
    <asp:TextBox ID="txt_Reminder2" runat="server" />
    <asp:Label ID="Label23" runat="server" Text="Third reminder:" />
    <asp:DropDownList ID="ddl_DaysOrHours3" runat="server" OnSelectedIndexChanged="ddl_DaysOrHours3_OnSelectedIndexChanged" AutoPostBack="True" />
    <asp:Label ID="lblDaysBeforeEnd3" runat="server" Text="Time before the end date:" />
    <asp:TextBox ID="txt_Reminder3" runat="server" />
    <asp:RegularExpressionValidator ID="val_Reminder1" runat="server" ControlToValidate="txt_Reminder1" ValidationExpression="\d*" />
    <asp:RegularExpressionValidator ID="val_Reminder2" runat="server" ControlToValidate="txt_Reminder2" ValidationExpression="\d*" />
    <asp:RegularExpressionValidator ID="val_Reminder3" runat="server" ControlToValidate="txt_Reminder3" ValidationExpression="\d*" />
    <asp:Panel ID="pnl_SubteamsOption" runat="server">
        <uc:SubteamCtrl ID="subteamCtrl" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnl_Metrics" runat="server">
        <asp:PlaceHolder ID="PlaceHolder1" runat="server" />
    </asp:Panel>
    <asp:Panel ID="pnl_ReviewMetrics" runat="server">
        <asp:Repeater ID="Rep_ReviewMetrics" runat="server"><ItemTemplate><uc:ReviewMetricsValueCtrl ID="ReviewMetricsValueCtrl" runat="server" /></ItemTemplate></asp:Repeater>
    </asp:Panel>
    <asp:Button ID="lnk_Ok" runat="server" OnClick="lnk_Ok_Click" Text="Save" />
    <li id="Li_Previous" runat="server">
        <asp:LinkButton ID="cmd_Previous" runat="server" OnClick="cmd_Previous_Click" />
    </li>
    <li id="Li_Next" runat="server">
        <asp:LinkButton ID="cmd_Next" runat="server" OnClick="cmd_Next_Click" Text="Next" />
    </li>
    <input type="hidden" id="txtOriginalLink" runat="server" />
    <input type="hidden" id="txtNewLink" runat="server" />
    <input type="hidden" id="txtSelectedReview" runat="server" />
    <asp:HiddenField ID="hdnSubteams" runat="server" />
</form>
</body>
</html>
