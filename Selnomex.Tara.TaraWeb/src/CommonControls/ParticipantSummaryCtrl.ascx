<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ParticipantSummaryCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.ParticipantSummaryCtrl" %>
<div id="div_TitleBlock" runat="server"><h3><asp:Literal ID="lit_Header" runat="server" /></h3></div>
<div id="div_helpTextBlock" runat="server"><asp:Literal ID="lit_HelpText" runat="server" Text="δ after a name marks a participant who reviews on behalf of another." /></div>
<div id="div_RU" runat="server"><asp:LinkButton ID="lnk_RU" runat="server" OnClick="lnk_RU_Click"><asp:Image ID="img_RU" runat="server" /></asp:LinkButton></div>
<div id="div_Participants" runat="server">
    <asp:DataGrid ID="grd_Participants" runat="server" AutoGenerateColumns="False" ShowFooter="True">
        <Columns>
            <asp:BoundColumn DataField="FullName" HeaderText="Participant" />
            <asp:BoundColumn DataField="Role" HeaderText="Role" />
            <asp:BoundColumn DataField="Status" HeaderText="Status" />
            <asp:BoundColumn DataField="Capacity" HeaderText="Capacity" />
            <asp:BoundColumn DataField="Opinion" HeaderText="Opinion" />
            <asp:BoundColumn DataField="Summary" HeaderText="Summary" />
            <asp:BoundColumn DataField="NumComments" HeaderText="Comments" />
            <asp:BoundColumn DataField="ReviewTime" HeaderText="Review time" />
            <asp:BoundColumn DataField="DelegatedBy" HeaderText="Delegated by" />
            <asp:BoundColumn DataField="LastActivity" HeaderText="Last activity" />
        </Columns>
    </asp:DataGrid>
</div>
