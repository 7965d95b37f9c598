<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VaultNewReview.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.VaultNewReview" %>
<!DOCTYPE html>
<html>
<head>
    <title>SelleTra review</title>
    <script type="text/javascript" src="Javascript/VaultConstants.aspx"></script>
    <script type="text/javascript">
        var reviewId = <%= _reviewId %>;
        var reviewType = <%= System.Web.HttpUtility.JavaScriptStringEncode(_reviewType, true) %>;
        var confirmClose = <%= _confirmClose ? "true" : "false" %>;
        var selectorsEnabled = <%= _selectorsEnabled ? "true" : "false" %>;
        var localFileEnabled = <%= _localFileEnabled ? "true" : "false" %>;
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
        <asp:Panel ID="pnl_newReviewPage" runat="server">
            <div>
                <asp:Label ID="lbl_vaultName" runat="server" />
                <asp:Label ID="lbl_HeaderMsg" runat="server" />
            </div>
            <div>
                <asp:Label ID="lbl_ViewSelected" runat="server" />
                <asp:Label ID="lbl_Filter" runat="server" />
                <asp:Label ID="lbl_FilterStatus" runat="server" />
                <asp:Label ID="lbl_FilterDocType" runat="server" />
                <asp:Label ID="lbl_FilterCustom1" runat="server" />
                <asp:Label ID="lbl_FilterCustom1Equals" runat="server" />
                <asp:Label ID="lbl_FilterCustom2" runat="server" />
                <asp:Label ID="lbl_FilterCustom2Equals" runat="server" />
                <asp:Label ID="lbl_SortBy" runat="server" />
                <asp:Label ID="lbl_SortSelected" runat="server" />
                <asp:Label ID="Label1" runat="server" />
                <asp:Label ID="Label6" runat="server" />
                <asp:Label ID="lbl_FilterWorkgroup" runat="server" />
                <asp:Label ID="lbl_FilterVeevaUsers" runat="server" />
                <asp:Label ID="Label13" runat="server" />
                <asp:Label ID="Label14" runat="server" />
            </div>
            <asp:Label ID="lbl_UploadError" runat="server" Visible="false" CssClass="errorlabel" />
            <div>
                <asp:Label ID="lbl_ViewMsg" runat="server" />
                <asp:Panel ID="pnl_ViewSummary" runat="server">
                    <asp:LinkButton ID="lnk_ReviewSummary" runat="server" OnClick="reviewSummary_OnClick">
                        <asp:Label ID="lbl_ReviewSummary" runat="server" />
                    </asp:LinkButton>
                </asp:Panel>
                <asp:Panel ID="pnl_ViewSummarySelected" runat="server">
                    <asp:LinkButton ID="lnk_ReviewSummary2" runat="server" OnClick="reviewSummary_OnClick">
                        <asp:Label ID="lbl_ReviewSummary2" runat="server" Text="Summary" />
                    </asp:LinkButton>
                </asp:Panel>
                <asp:Panel ID="pnl_ViewAdvanced" runat="server">
                    <asp:LinkButton ID="lnk_ReviewAdvanced" runat="server" OnClick="reviewAdvanced_OnClick">
                        <asp:Label ID="lbl_ReviewAdvanced" runat="server" />
                    </asp:LinkButton>
                </asp:Panel>
                <asp:Panel ID="pnl_ViewAdvancedSelected" runat="server">
                    <asp:LinkButton ID="lnk_ReviewAdvanced2" runat="server" OnClick="reviewAdvanced_OnClick">
                        <asp:Label ID="lbl_ReviewAdvanced2" runat="server" Text="Advanced" />
                    </asp:LinkButton>
                </asp:Panel>
            </div>
            <h1><asp:Label ID="lblNewReviewTitle" runat="server" /></h1>
            <asp:Panel ID="pnl_ComplexHeaderActions" runat="server">
                <asp:LinkButton ID="lnk_StartReview" runat="server" OnClick="startReview_OnClick" Text="Start review" />
                <asp:LinkButton ID="lnk_ReviewOnHold" runat="server" OnClick="reviewOnHold_OnClick" Text="Put on hold" />
                <asp:LinkButton ID="lnk_CancelReview" runat="server" OnClick="cancelreview_OnClick" Text="Cancel review" />
            </asp:Panel>
            <asp:Panel ID="pnl_SimpleHeaderActions" runat="server">
                <a href="javascript:window.close();"><asp:Label ID="lbl_CloseWindow" runat="server" Text="Close" /></a>
            </asp:Panel>

            <asp:Panel ID="pnl_Summary" runat="server">
                <h2><asp:Label ID="lbl_ReviewCreationTitle" runat="server" /></h2>
                <asp:Panel ID="pnl_IconSuccess" runat="server" CssClass="icon-success" />
                <asp:Panel ID="pnl_IconWarning" runat="server" CssClass="icon-warning" />
                <asp:Panel ID="pnl_IconError" runat="server" CssClass="icon-error" />
                <asp:Panel ID="pnl_IconWait" runat="server" CssClass="icon-wait" />
                <asp:Label ID="lbl_MessageText" runat="server" />
                <asp:Panel ID="pnl_ErrorList" runat="server" Visible="false">
                    <ul>
                        <asp:Repeater ID="rep_ErrorList" runat="server">
                            <ItemTemplate><li><%# Container.DataItem %></li></ItemTemplate>
                        </asp:Repeater>
                    </ul>
                </asp:Panel>

                <h2><asp:Label ID="lbl_ReviewDetailsTitle" runat="server" Text="Review details" /></h2>
                <asp:Label ID="lbl_Title" runat="server" Text="Title" />
                <asp:Label ID="lbl_titleValue" runat="server" />
                <asp:Label ID="lbl_EndDate" runat="server" Text="Due date" />
                <asp:Label ID="lbl_dueDateValue" runat="server" />
                <asp:Panel ID="pnl_Documents" runat="server">
                    <asp:Label ID="lbl_DocName" runat="server" Text="Document" />
                    <asp:Label ID="lbl_DocNameValue" runat="server" />
                    <asp:Label ID="lbl_Status" runat="server" Text="Status" />
                    <asp:Label ID="lbl_StatusValue" runat="server" />
                </asp:Panel>
                <asp:Panel ID="pnl_DocumentsAdvanced" runat="server">
                    <h2><asp:Label ID="lbl_DocumentsTitle" runat="server" Text="Documents" /></h2>
                    <asp:Label ID="lbl_AddDocument" runat="server" Text="Add document" />
                    <div id="div_Documents"></div>
                </asp:Panel>
                <asp:Panel ID="pnl_ReviewParticipants" runat="server">
                    <h2><asp:Label ID="lbl_ParticipantsTitle" runat="server" Text="Participants" /></h2>
                    <asp:Panel ID="pnl_EditParticipants" runat="server">
                        <asp:Label ID="lbl_AddParticipant" runat="server" Text="Add participant" />
                    </asp:Panel>
                    <div id="div_Participants"></div>
                </asp:Panel>
            </asp:Panel>

            <asp:Panel ID="pnl_Advanced" runat="server">
                <h2><asp:Label ID="lbl_ReviewOptionsTitle" runat="server" Text="Review options" /></h2>
                <asp:Panel ID="pnl_Independent" runat="server">
                    <asp:CheckBox ID="chk_Independent" runat="server" Text="Independent review" />
                </asp:Panel>
                <asp:Panel ID="pnl_AllowProposedChange" runat="server">
                    <asp:CheckBox ID="chk_AllowProposedChange" runat="server" Text="Allow proposed changes" />
                </asp:Panel>
                <asp:Panel ID="pnl_AutoDelete" runat="server">
                    <asp:CheckBox ID="chk_AutoDelete" runat="server" Text="Delete the review when finished" />
                </asp:Panel>
                <asp:Panel ID="pnl_MandatoryCategorization" runat="server">
                    <asp:CheckBox ID="chk_MandatoryCategorization" runat="server" Text="Comments must be categorised" />
                </asp:Panel>
                <asp:LinkButton ID="lnk_OptionsSave" runat="server" OnClick="optionsSave_OnClick">
                    <asp:Label ID="lbl_OptionsSave" runat="server" Text="Save" />
                </asp:LinkButton>

                <asp:Panel ID="pnl_EmailOptions" runat="server">
                    <h2><asp:Label ID="lbl_EmailOptionsTitle" runat="server" Text="Email options" /></h2>
                    <asp:Panel ID="pnl_EmailOptionsExternal" runat="server">
                        <asp:Label ID="lbl_EmailOptionsTitle2" runat="server" Text="Participants outside Vault" />
                        <asp:CheckBox ID="chk_Invitation" runat="server" Text="Send invitation" />
                        <asp:TextBox ID="txt_firstReminderDays" runat="server" Columns="3" />
                        <asp:Label ID="lbl_firstReminderDays" runat="server" Text="days before the due date (first reminder)" />
                        <asp:RegularExpressionValidator ID="val_Reminder1" runat="server" ControlToValidate="txt_firstReminderDays" ValidationExpression="^\d*$" ErrorMessage="Whole days only" Display="Dynamic" />
                        <asp:TextBox ID="txt_secondReminderDays" runat="server" Columns="3" />
                        <asp:Label ID="lbl_secondReminderDays" runat="server" Text="days before the due date (second reminder)" />
                        <asp:RegularExpressionValidator ID="val_Reminder2" runat="server" ControlToValidate="txt_secondReminderDays" ValidationExpression="^\d*$" ErrorMessage="Whole days only" Display="Dynamic" />
                        <asp:TextBox ID="txt_thirdReminderDays" runat="server" Columns="3" />
                        <asp:Label ID="lbl_thirdReminderDays" runat="server" Text="days before the due date (third reminder)" />
                        <asp:RegularExpressionValidator ID="val_Reminder3" runat="server" ControlToValidate="txt_thirdReminderDays" ValidationExpression="^\d*$" ErrorMessage="Whole days only" Display="Dynamic" />
                        <asp:Label ID="lbl_EmailOptionsMessage" runat="server" />
                    </asp:Panel>
                    <asp:Label ID="lbl_EmailOptions2" runat="server" Text="Vault notifications" />
                    <asp:CheckBox ID="chk_VaultEmailNotifications" runat="server" Text="Send the Vault notification with the emails" />
                    <asp:LinkButton ID="lnk_EmailOptionsSave" runat="server" OnClick="emailOptionsSave_OnClick">
                        <asp:Label ID="lbl_EmailOptionsSave" runat="server" Text="Save" />
                    </asp:LinkButton>
                </asp:Panel>
            </asp:Panel>

            <asp:Panel ID="pnlPreviewZone" runat="server">
                <asp:HyperLink ID="lnk_PreviewReviewZones" runat="server" Target="_blank" Text="Preview review zones" />
            </asp:Panel>
        </asp:Panel>
    </form>
</body>
</html>
