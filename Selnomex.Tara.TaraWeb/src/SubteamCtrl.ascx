<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SubteamCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.SubteamCtrl" %>
    <asp:Literal ID="lit_Subteam" runat="server" />
    <asp:Literal ID="lit_SubteamNote" runat="server" />
    <asp:Label ID="lbl_SubteamName" runat="server" />
    <asp:Label ID="lbl_SubteamMembers" runat="server" />
    <asp:HyperLink ID="lnk_AddAdditionalSubteam" runat="server" Text="Add another subteam" />
    <asp:Literal ID="lit_ParticipantsAllSubteams" runat="server" />
    <asp:DataGrid ID="grd_Participants" runat="server" AutoGenerateColumns="False"><Columns><asp:BoundColumn DataField="FullName" /><asp:BoundColumn DataField="MailAddress" /><asp:BoundColumn DataField="Capacity" /></Columns></asp:DataGrid>
    <asp:HiddenField ID="hdnSubteamUnique" runat="server" />
    <asp:HiddenField ID="hdnExceedLengthAllowed" runat="server" />
    <asp:HiddenField ID="hdnNamesCannotEmpty" runat="server" />
    <asp:HiddenField ID="hdnNamesCannotContainDelimiter" runat="server" />
