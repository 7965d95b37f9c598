<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="EditReview.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.EditReview" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:HyperLink ID="LnkCloseout" runat="server" Text="Close Out" />
    <asp:HyperLink ID="LnkEnterReview" runat="server" Text="Enter Review" />
    <asp:Literal ID="lit_BigHeader" runat="server" />
    <asp:Label ID="lbl_Warning" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:HyperLink ID="lnk_EditDetails" runat="server" Text="Edit Details" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Literal ID="lbl_Title" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Literal ID="lbl_Description" runat="server" />
    <table><tr id="StatusTR" runat="server"><td>
        <asp:Label ID="Label4" runat="server" />
        <asp:Literal ID="lbl_Status" runat="server" />
    </td></tr></table>
    <table><tr id="EndDateTR" runat="server"><td>
        <asp:Label ID="Label5" runat="server" />
        <asp:Literal ID="lbl_EndDate" runat="server" />
    </td></tr></table>
    <table><tr id="OwnershipTR" runat="server"><td>
        <asp:Label ID="Label6" runat="server" Text="Transfer ownership to:" />
        <asp:DropDownList ID="cbo_Users" runat="server" OnDataBound="cbo_Users_DataBound" />
        <asp:LinkButton ID="lnk_TrxOwner" runat="server" OnCommand="lnk_TrxOwner_Command" Text="Transfer Ownership" />
        <asp:Label ID="lbl_TransferNotAllowed" runat="server" />
    </td></tr></table>
    <table><tr id="tr_Linking" runat="server"><td>
        <asp:Label ID="Label10" runat="server" />
        <asp:Literal ID="lit_LinkedDocs" runat="server" Text="The review documents are linked for comparison." />
        <asp:Literal ID="lit_LinkedReviews" runat="server" Text="The review documents are linked for comparison with the review:" />
        <asp:Literal ID="lit_LinkedReviewName" runat="server" />
    </td></tr></table>
    <asp:Panel ID="pnl_Participants" runat="server">
        <asp:Label ID="Label7" runat="server" />
        <asp:HyperLink ID="lnk_EditParticipants" runat="server" Text="Edit Participants" />
        <asp:DataGrid ID="grd_Participants" runat="server" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="MailAddress" /><asp:BoundColumn DataField="Capacity" /><asp:BoundColumn DataField="Role" /><asp:BoundColumn DataField="Status" /></Columns></asp:DataGrid>
    </asp:Panel>
    <asp:Panel ID="pnl_Phases" runat="server">
        <asp:Label ID="Label8" runat="server" />
        <asp:HyperLink ID="lnk_EditPhases" runat="server" Text="Edit Phases" />
        <asp:DataGrid ID="grd_Phases" runat="server" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="EndDate" /><asp:BoundColumn DataField="ReviewStatus" /></Columns></asp:DataGrid>
    </asp:Panel>
    <asp:Label ID="Label9" runat="server" />
    <asp:LinkButton ID="lnk_Refresh" runat="server" OnClick="lnk_Refresh_Click" Text="Refresh" />
    <asp:HyperLink ID="lnk_EditDocuments" runat="server" Text="Edit Documents" />
    <asp:DataGrid ID="grd_Files" runat="server" OnSelectedIndexChanged="grd_Files_SelectedIndexChanged" OnDeleteCommand="grd_Files_DeleteCommand" AutoGenerateColumns="False" DataKeyField="ReviewDocumentId"><Columns><asp:TemplateColumn><ItemTemplate><asp:Image ID="ImgFormatName" runat="server" /><asp:Label ID="lblFileName" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="Title" /><asp:TemplateColumn><ItemTemplate><asp:Label ID="lblDocumentType" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="CreateDate" /><asp:HyperLinkColumn Text="Open" /><asp:BoundColumn DataField="DocumentId" /><asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="lnk_deletefile" runat="server" CommandName="Delete" Text="Delete" /></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
    <asp:LinkButton ID="lnk_DeleteReview" runat="server" OnClick="lnk_DeleteReview_Click" />
    <asp:HyperLink ID="lnk_Options" runat="server" Text="Edit Options" />
    <asp:HyperLink ID="lnk_ShowPassword" runat="server" Text="Show Password" />
    <div id="pnl_HoldButton" runat="server">
        <asp:LinkButton ID="lnk_OnHold" runat="server" OnClick="lnk_OnHold_Click" Text="Put On Hold" />
    </div>
    <div id="pnl_StartButton" runat="server">
        <asp:LinkButton ID="lnk_StartNow" runat="server" OnClick="lnk_StartNow_Click" Text="Start Now" />
    </div>
    <div id="pnl_EditMode" runat="server">
        <asp:HyperLink ID="lnk_Back" runat="server" Text="Back" />
    </div>
    <div id="pnl_PreviousButton" runat="server">
        <asp:HyperLink ID="lnk_Previous" runat="server" Text="Previous" />
    </div>
    <div id="pnl_CompleteButton" runat="server">
        <asp:HyperLink ID="lnk_CompleteButton" runat="server" Text="Complete" />
    </div>
</form>
</body>
</html>
