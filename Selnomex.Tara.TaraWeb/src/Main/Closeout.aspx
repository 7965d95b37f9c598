<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Closeout.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.Closeout" %>
<%@ Register TagPrefix="uc" TagName="SystemIsBusy" Src="~/SystemIsBusy.ascx" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:Literal ID="Literal3" runat="server" />
    <asp:Literal ID="Literal4" runat="server" />
    <asp:LinkButton ID="LinkButton1" runat="server" Text="Refresh" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Literal ID="lbl_Title2" runat="server" />
    <asp:Label ID="lbl_ErrorLabel" runat="server" />
    <asp:Label ID="lbl_SuccessLabel" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Literal ID="lbl_Title" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Literal ID="lbl_Description" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Literal ID="lbl_Status" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Literal ID="lbl_EndDate" runat="server" />
    <table><tr id="tr_OpenComments" runat="server"><td>
        <asp:Label ID="Label7" runat="server" />
        <asp:Label ID="lbl_OpenComments" runat="server" />
        <asp:Label ID="lbl_OpenCommentsWarning" runat="server" Text="This review still has open comments." />
    </td></tr></table>
    <asp:Label ID="lbl_OutStandingEditsWarning" runat="server" Text="Some edits in Word are not yet finished or published." />
    <div id="divActions" runat="server">
        <asp:Label ID="Label8" runat="server" />
        <table><tr id="tr_PublishSubreview" runat="server"><td>
            <asp:LinkButton ID="lnk_PublishSubReview" runat="server" OnClick="lnk_PublishSubReview_Click" Text="Publish Sub-Review" />
            <asp:Label ID="Label17" runat="server" />
        </td></tr></table>
        <table><tr id="tr_ReviewCloseout" runat="server"><td>
            <asp:LinkButton ID="lnk_CloseReview" runat="server" OnClick="lnk_CloseReview_Click" Text="Close Review" />
            <asp:Label ID="Label9" runat="server" />
        </td></tr></table>
        <table><tr id="tr_SendEmail" runat="server"><td>
            <asp:LinkButton ID="lnk_SendEmail" runat="server" OnClick="lnk_SendEmail_Click" Text="Send Reconciliation Emails" />
            <asp:Label ID="Label10" runat="server" />
        </td></tr></table>
        <table><tr id="tr_Complete" runat="server"><td>
            <asp:LinkButton ID="lnk_Complete" runat="server" OnClick="lnk_Complete_Click" Text="Complete Review" />
            <asp:Label ID="Label11" runat="server" />
        </td></tr></table>
        <table><tr id="tr_NextPhase" runat="server"><td>
            <asp:LinkButton ID="lnk_NextPhase" runat="server" OnClick="lnk_NextPhase_Click" Text="Go On to Next Phase" />
            <asp:Label ID="Label12" runat="server" />
            <asp:Label ID="Label13" runat="server" />
            <asp:RadioButton ID="rdo_TransferAll" runat="server" Text="Transfer all comments" />
            <asp:RadioButton ID="rdo_TransferAccepted" runat="server" Text="Transfer accepted comments only" />
            <asp:RadioButton ID="rdo_TransferNone" runat="server" Text="Transfer no comments" />
        </td></tr></table>
        <table><tr id="tr_ReOpen" runat="server"><td>
            <asp:LinkButton ID="lnk_ReOpen" runat="server" OnClick="lnk_ReOpen_Click" Text="Reopen Review" />
            <asp:Label ID="Label14" runat="server" />
        </td></tr></table>
    </div>
    <asp:Label ID="lblDownloadDocuments" runat="server" />
    <table><tr><td id="td_SelectComments" runat="server">
        <asp:CheckBox ID="chk_AllMeaningsSame" runat="server" Text="Use the same meaning for all documents" />
    </td></tr></table>
    <asp:Label ID="Label16" runat="server" />
    <asp:DataGrid ID="grd_Files" runat="server" OnPreRender="grd_Files_OnPreRender" AutoGenerateColumns="False"><Columns><asp:TemplateColumn><ItemTemplate><asp:Image ID="ImgFormatName" runat="server" /><asp:Label ID="lblFileName" runat="server" /><asp:HiddenField ID="hid_docid" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="ExtSource" /><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_Download" runat="server" /><asp:HyperLink ID="lnk_Display" runat="server" /><asp:DropDownList ID="cbo_ActionList" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_DownloadOriginal" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_DownloadLatest" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_DownloadComparison" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:DropDownList ID="cdo_Meaning" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:TemplateColumn><ItemTemplate><asp:HyperLink ID="lnk_Go" runat="server" /></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
    <div id="div_GoAll" runat="server">
        <asp:LinkButton ID="lnk_GoAll" runat="server" OnClick="lnk_GoAll_Click" Text="Check In All" />
        <asp:CheckBox ID="chk_ContinueAfterError" runat="server" Text="Continue after an error" />
    </div>
    <asp:HyperLink ID="lnkDownloadAll" runat="server" Text="Download All Documents" />
    <asp:Label ID="lblDownloadAll" runat="server" />
    <li id="li_goallandcomplete" runat="server">
        <asp:LinkButton ID="lnk_goallandcomplete" runat="server" OnClick="lnk_goallandcomplete_OnClick" Text="Check In All and Complete" />
    </li>
    <li id="li_CompleteButton" runat="server">
        <asp:LinkButton ID="lnk_CompleteButton" runat="server" OnClick="lnk_Complete_Click" Text="Complete Review" />
    </li>
    <li id="li_CloseButton" runat="server">
        <asp:LinkButton ID="lnk_CloseButton" runat="server" OnClick="lnk_CloseReview_Click" Text="Close Review" />
    </li>
    <asp:HyperLink ID="lnk_Back" runat="server" Text="Back" />
    <input type="hidden" id="hid_extraInfo" runat="server" />
    <input type="hidden" id="hid_checkinMode" runat="server" />
    <input type="hidden" id="hid_documentId" runat="server" />
    <input type="hidden" id="hid_actionText" runat="server" />
    <input type="hidden" id="hid_dropdownid" runat="server" />
    <input type="hidden" id="hid_meaning" runat="server" />
    <uc:SystemIsBusy ID="ctl_SystemIsBusy" runat="server" />
</form>
</body>
</html>
