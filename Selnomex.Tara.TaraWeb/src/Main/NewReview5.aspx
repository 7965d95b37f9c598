<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NewReview5.cs" Inherits="Selnomex.Tara.TaraWeb.Main.NewReview5" %>
<html>
<head><title></title></head>
<body>
<form id="Form1" runat="server">
    <asp:LinkButton ID="lnk_CloseReview" runat="server" />
    <asp:HyperLink ID="lnk_Options" runat="server" Text="Options" />
    <asp:Literal ID="lit_BigHeader" runat="server" />
    <asp:Label ID="lbl_Warning" runat="server" />
    <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:Panel ID="pnl_MultiPhase" runat="server">
        <asp:DataGrid ID="grd_Phases" runat="server" AutoGenerateColumns="False" DataKeyField="ObjectId"><Columns><asp:BoundColumn DataField="Title" /><asp:BoundColumn DataField="DurationDays" /><asp:ButtonColumn CommandName="edit" Text="Edit" /><asp:ButtonColumn CommandName="document" Text="Documents" /><asp:BoundColumn DataField="ReviewStatus" /><asp:TemplateColumn><ItemTemplate><asp:LinkButton ID="lnk_Delete" runat="server" CommandName="delete" Text="Delete" /></ItemTemplate></asp:TemplateColumn></Columns></asp:DataGrid>
        <asp:Panel ID="pnl_AddPhase" runat="server">
            <asp:LinkButton ID="lnk_AddPhase" runat="server" OnClick="lnk_AddPhase_Click" Text="Add Phase" />
        </asp:Panel>
        <asp:Panel ID="pnl_EditReview" runat="server">
            <asp:Literal ID="lit_EditPhase" runat="server" />
            <asp:TextBox ID="txt_Title" runat="server" />
            <asp:RequiredFieldValidator ID="val_TitleValidator" runat="server" ControlToValidate="txt_Title" />
            <asp:CustomValidator ID="cv_TitleUnique" runat="server" />
            <asp:TextBox ID="txt_Description" runat="server" />
            <asp:RegularExpressionValidator ID="val_DescriptionValidator" runat="server" ControlToValidate="txt_Description" />
            <asp:TextBox ID="txt_Duration" runat="server" />
            <asp:RegularExpressionValidator ID="val_DurationDays" runat="server" ControlToValidate="txt_Duration" ValidationExpression="\d+" />
            <asp:RequiredFieldValidator ID="val_DurationMandatory" runat="server" ControlToValidate="txt_Duration" />
            <asp:LinkButton ID="lnk_Save" runat="server" OnClick="lnk_Save_Click" Text="Save" />
            <asp:LinkButton ID="lnk_Cancel" runat="server" OnClick="lnk_Cancel_Click" CausesValidation="False" Text="Cancel" />
        </asp:Panel>
    </asp:Panel>
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label3" runat="server" />
    <asp:Label ID="Label4" runat="server" />
    <asp:Label ID="Label5" runat="server" />
    <asp:Label ID="Label6" runat="server" />
    <asp:Panel ID="pnl_MultiPhaseDocument" runat="server"><asp:LinkButton ID="cmd_OK_MultiPhaseDocument" runat="server" Text="OK" OnClick="cmd_OK_MultiPhaseDocument_Click" />
        <asp:Label ID="lblBigHeaderMultiPhaseDocument" runat="server" />
        <asp:Literal ID="lit_BigHeaderMultiPhaseDocument" runat="server" />
        <asp:DataGrid ID="grd_Files" runat="server" OnItemDataBound="grd_Files_ItemDataBound" AutoGenerateColumns="False" DataKeyField="ReviewDocumentId"><Columns><asp:TemplateColumn><ItemTemplate><asp:Image ID="ImgFormatName" runat="server" /><asp:Label ID="lblFileName" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="Title" /><asp:TemplateColumn><ItemTemplate><asp:Label ID="lblDocumentType" runat="server" /></ItemTemplate></asp:TemplateColumn><asp:BoundColumn DataField="CreateDate" /><asp:HyperLinkColumn Text="Open" /><asp:BoundColumn DataField="DocumentId" /></Columns></asp:DataGrid>
    </asp:Panel>
    <asp:Panel ID="pnl_Buttons" runat="server">
        <li id="li_Previous" runat="server">
            <asp:LinkButton ID="cmd_Previous" runat="server" OnClick="cmd_Previous_Click" CausesValidation="False" Text="Previous" />
        </li>
        <asp:LinkButton ID="cmd_Next" runat="server" OnClick="cmd_Next_Click" />
    </asp:Panel>
</form>
</body>
</html>
