<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="VaultInbox.aspx.cs" Inherits="Selnomex.Tara.VeevaVaultSystemConnectorWeb.VaultInbox" %>
<!DOCTYPE html>
<html>
<head>
    <title>SelleTra inbox</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <a href="VaultInbox.aspx">Reviews I own</a>
            <a href="VaultInbox.aspx?view=participant">Reviews I'm in</a>
        </div>
        <asp:Label ID="lbl_Message" runat="server" />
        <asp:Repeater ID="rpt_Reviews" runat="server" OnItemCommand="rpt_Reviews_ItemCommand">
            <HeaderTemplate><table><tr><th>Title</th><th>Status</th><th>Due date</th><th></th></tr></HeaderTemplate>
            <ItemTemplate>
                <tr>
                    <td>
                        <asp:HyperLink ID="lnk_EnterReview" runat="server" Target="_blank" NavigateUrl='<%# Eval("EnterReviewLinkUrl") %>' Visible='<%# (bool)Eval("CanEnterReview") %>' Text='<%# Server.HtmlEncode((string)Eval("ReviewTitleToDisplay")) %>' />
                        <asp:Label ID="lbl_Title" runat="server" Visible='<%# !(bool)Eval("CanEnterReview") %>' Text='<%# Server.HtmlEncode((string)Eval("ReviewTitleToDisplay")) %>' />
                    </td>
                    <td>
                        <%# Server.HtmlEncode((string)Eval("ReviewStatusToDisplay")) %>
                        <asp:Label ID="ico_WorkflowCancelledEarly" runat="server" Visible='<%# (bool)Eval("CanIconWorkflowCancelledEarlyVisible") %>' Text='<%# InboxText("CustomResource7") %>' />
                        <asp:Label ID="ico_DocumentNotFound" runat="server" Visible='<%# (bool)Eval("CanIconDocumentNotFoundVisible") %>' Text='<%# InboxText("CustomResource5") %>' />
                        <asp:Label ID="ico_DocumentStateInCreate" runat="server" Visible='<%# (bool)Eval("CanIconDocumentStateInCreatePrOwnerVisible") %>' Text='<%# InboxText("CustomResource9") %>' />
                        <asp:Label ID="ico_WorkgroupNeedToSync" runat="server" Visible='<%# (bool)Eval("CanIconWorkgroupNeedToSyncVisible") %>' Text='<%# InboxText("WorkgroupNeedToSync") %>' />
                    </td>
                    <td><%# Server.HtmlEncode((string)Eval("ReviewEndDate")) %></td>
                    <td>
                        <asp:HyperLink ID="lnk_Edit" runat="server" Text="Edit" NavigateUrl='<%# "VaultNewReview.aspx?reviewid=" + Eval("ReviewId") %>' Visible='<%# (bool)Eval("CanBtnEditVisible") %>' />
                        <asp:HyperLink ID="lnk_ControlPanel" runat="server" Text="Control panel" NavigateUrl='<%# "VaultManageReview.aspx?reviewid=" + Eval("ReviewId") + "&view=" + _view %>' Visible='<%# (bool)Eval("CanBtnControlPanelVisible") %>' />
                        <asp:LinkButton ID="btn_Start" runat="server" Text="Start" CommandName="Start" CommandArgument='<%# Eval("ReviewId") %>' OnClientClick='<%# ConfirmScript("confirmStart", Eval("ReviewTitleToDisplay")) %>' Visible='<%# (bool)Eval("CanBtnStartVisible") %>' />
                        <asp:LinkButton ID="btn_Close" runat="server" Text="Close" CommandName="Close" CommandArgument='<%# Eval("ReviewId") %>' OnClientClick='<%# ConfirmScript("confirmClose", Eval("ReviewTitleToDisplay")) %>' Visible='<%# (bool)Eval("CanBtnCloseVisible") %>' />
                        <asp:LinkButton ID="btn_Complete" runat="server" Text="Complete" CommandName="Complete" CommandArgument='<%# Eval("ReviewId") %>' OnClientClick='<%# ConfirmScript("confirmComplete", Eval("ReviewTitleToDisplay")) %>' Visible='<%# (bool)Eval("CanBtnCompleteVisible") %>' />
                        <asp:LinkButton ID="btn_Reopen" runat="server" Text="Reopen" CommandName="Reopen" CommandArgument='<%# Eval("ReviewId") %>' OnClientClick='<%# ConfirmScript("confirmReopen", Eval("ReviewTitleToDisplay")) %>' Visible='<%# (bool)Eval("CanBtnReopenVisible") %>' />
                        <asp:LinkButton ID="btn_Finish" runat="server" Text="Finish" CommandName="Finish" CommandArgument='<%# Eval("ReviewId") %>' Visible='<%# (bool)Eval("CanBtnFinishVisible") %>' />
                        <asp:LinkButton ID="btn_FinishWithOpenWorkflow" runat="server" Text="Finish" OnClientClick='<%# AlertScript("alertFinishWithOpenWorkflow") %>' Visible='<%# (bool)Eval("CanBtnFinishWithOpenWorkflowVisible") %>' />
                        <asp:LinkButton ID="btn_ResyncRole" runat="server" Text="Resync roles" CommandName="ResyncRole" CommandArgument='<%# Eval("ReviewId") %>' Visible='<%# (bool)Eval("CanBtnResyncRoleVisible") %>' />
                        <asp:LinkButton ID="btn_DeleteFailedPrep" runat="server" Text="Delete" CommandName="DeleteFailedPrep" CommandArgument='<%# Eval("ReviewId") %>' OnClientClick='<%# ConfirmScript("confirmDelete", Eval("ReviewTitleToDisplay")) %>' Visible='<%# (bool)Eval("CanBtnDeleteFailedPrepVisible") %>' />
                        <asp:LinkButton ID="btn_DeleteFailedPrepWithOpenWorkflow" runat="server" Text="Delete" OnClientClick='<%# AlertScript("alertFailedPrepWithOpenWorkflow") %>' Visible='<%# (bool)Eval("CanBtnDeleteFailedPrepWithOpenWorkflowVisible") %>' />
                        <asp:LinkButton ID="btn_Delete" runat="server" Text="Delete" CommandName="Delete" CommandArgument='<%# Eval("ReviewId") %>' OnClientClick='<%# ConfirmScript("confirmDelete", Eval("ReviewTitleToDisplay")) %>' Visible='<%# (bool)Eval("CanBtnDeleteVisible") %>' />
                        <asp:LinkButton ID="btn_Purge" runat="server" Text="Purge" CommandName="Purge" CommandArgument='<%# Eval("ReviewId") %>' OnClientClick='<%# ConfirmScript("confirmPurge", "") %>' Visible='<%# (bool)Eval("CanBtnPurgeReviewRecycleBinVisible") %>' />
                    </td>
                </tr>
            </ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
        <asp:Repeater ID="rpt_Participants" runat="server">
            <HeaderTemplate><table><tr><th>Title</th><th>Status</th><th>My status</th><th>Owner</th><th>Due date</th></tr></HeaderTemplate>
            <ItemTemplate>
                <tr>
                    <td><a target="_blank" href='../../Main/Default.aspx?reviewid=<%# Eval("ReviewId") %>&amp;participantid=<%# Eval("ParticipantId") %>&amp;action=loaddocumentandquit'><%# Server.HtmlEncode((string)Eval("ReviewTitleToDisplay")) %></a></td>
                    <td>
                        <%# Server.HtmlEncode((string)Eval("ReviewStatusToDisplay")) %>
                        <asp:Label ID="ico_WorkflowCancelledEarly" runat="server" Visible='<%# (bool)Eval("CanIconWorkflowCancelledEarlyVisible") %>' Text='<%# InboxText("CustomResource7") %>' />
                        <asp:Label ID="ico_DocumentStateInCreate" runat="server" Visible='<%# (bool)Eval("CanIconDocumentStateInCreatePrVisible") %>' Text='<%# InboxText("CustomResource9") %>' />
                    </td>
                    <td><%# Server.HtmlEncode((string)Eval("ParticipantStatusToDisplay")) %></td>
                    <td><%# Server.HtmlEncode((string)Eval("OwnerFullName")) %></td>
                    <td><%# Server.HtmlEncode((string)Eval("ReviewEndDate")) %></td>
                </tr>
            </ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
