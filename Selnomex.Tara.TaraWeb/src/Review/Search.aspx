<%@ Page Language="C#" AutoEventWireup="true" Async="true" CodeBehind="Search.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.Search" %>
<%@ Register TagPrefix="tara" TagName="PrintableWindowControls" Src="~/CommonControls/PrintableWindowControls.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
<form id="form1" runat="server">
<tara:PrintableWindowControls ID="PrintableWindowControls1" runat="server" />
<asp:Label ID="lblContextBasedSearch" runat="server" />
<asp:Label ID="lblNoReview" runat="server" CssClass="errorlabel" />
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
<asp:Label ID="lblError" runat="server" CssClass="errorlabel" />
<table id="tblSearchOption" runat="server">
<tr><td><asp:Label ID="lblDocument" runat="server" Text="Documents:" /></td><td><asp:CheckBoxList ID="cbl_Document" runat="server" /></td></tr>
<tr><td><asp:Label ID="lblKeyword" runat="server" Text="Keyword:" /></td><td><asp:TextBox ID="txtKeyword" runat="server" />
  <asp:Panel ID="pnlSimpleHelpText" runat="server"><asp:Label ID="lblSimpleHelpText" runat="server" /></asp:Panel></td></tr>
<tr><td></td><td><asp:CheckBox ID="chkIncludeCommentOpenChanges" runat="server" Text="Include comments and open changes" />
  <asp:Panel ID="pnlAdvancedSearchLink" runat="server"><asp:LinkButton ID="lnkAdvancedSearch" runat="server" Text="Advanced search" OnClick="lnkAdvancedSearch_OnClick" /></asp:Panel>
  <asp:Panel ID="pnlAdvancedSearchOption" runat="server">
    <asp:CheckBox ID="chkCaseSensitive" runat="server" Text="Case sensitive" />
    <asp:CheckBox ID="chkAccentSensitive" runat="server" Text="Accent sensitive" />
    <asp:CheckBox ID="chkRegularExpression" runat="server" Text="Regular expression" AutoPostBack="true" OnCheckedChanged="chkRegularExpression_OnCheckedChanged" />
    <asp:Panel ID="pnlMoreOptionsHelpText" runat="server"><asp:Label ID="lblMoreOptionsHelpText" runat="server" /></asp:Panel>
    <asp:LinkButton ID="btnReturnToDefault" runat="server" Text="Return to defaults" OnClick="btnReturnToDefault_OnClick" />
  </asp:Panel></td></tr>
</table>
<asp:UpdateProgress ID="updateProgress" runat="server"><ProgressTemplate>...</ProgressTemplate></asp:UpdateProgress>
<div id="Tbl_Buttons" runat="server"><asp:LinkButton ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_OnClick" /></div>
<asp:Repeater ID="rptDocument" runat="server" OnItemDataBound="rptDocument_OnItemDataBound">
  <ItemTemplate>
    <asp:Label ID="lblDocumentTitle" runat="server" />
    <asp:Label ID="lblNoResult" runat="server" />
    <asp:DataGrid ID="dgSearchResult" runat="server" AutoGenerateColumns="false" ShowHeader="false" OnItemDataBound="dgSearchResult_OnItemDataBound">
      <Columns><asp:TemplateColumn><ItemTemplate><table>
        <tr><td><a id="aHrefLocation" runat="server"><asp:Label ID="lblLocation" runat="server" /></a></td></tr>
        <tr id="trCommentText" runat="server"><td><asp:Label ID="lblCommentText" runat="server" /></td></tr>
        <tr id="trBorderLine" runat="server"><td><hr /></td></tr>
        <tr id="trReconcileText" runat="server"><td><asp:Label ID="lblReconcileText" runat="server" /></td></tr>
        <tr id="trBorderLine2" runat="server"><td><hr /></td></tr>
        <tr id="trParagraphText" runat="server"><td><asp:Label ID="lblParagraphText" runat="server" /></td></tr>
      </table></ItemTemplate></asp:TemplateColumn></Columns>
    </asp:DataGrid>
  </ItemTemplate>
</asp:Repeater>
</ContentTemplate></asp:UpdatePanel>
</form>
</body>
</html>
