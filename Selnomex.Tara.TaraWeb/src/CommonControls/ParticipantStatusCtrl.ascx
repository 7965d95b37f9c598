<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ParticipantStatusCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.ParticipantStatusCtrl" %>
<asp:HiddenField ID="hdnParticipantCapacity" runat="server" />
<asp:HiddenField ID="hdnParticipantOpinion" runat="server" />
<asp:HiddenField ID="hdnParticipantWatch" runat="server" />
<table>
    <tr>
        <td><asp:Label ID="Label1" runat="server" Text="My status" /></td>
        <td>
            <asp:RadioButton ID="rdo_ReviewOwner" runat="server" GroupName="group1" Text="Review owner" AutoPostBack="True" OnCheckedChanged="group1_CheckChanged" />
            <asp:RadioButton ID="rdo_NotStarted" runat="server" GroupName="group1" Text="Not started" AutoPostBack="True" OnCheckedChanged="group1_CheckChanged" />
            <asp:RadioButton ID="rdo_Later" runat="server" GroupName="group1" Text="In progress" AutoPostBack="True" OnCheckedChanged="group1_CheckChanged" />
            <asp:RadioButton ID="rdo_Finished" runat="server" GroupName="group1" Text="Finished" AutoPostBack="True" OnCheckedChanged="group1_CheckChanged" />
            <asp:RadioButton ID="rdo_Offline" runat="server" GroupName="group1" Text="Offline" AutoPostBack="True" OnCheckedChanged="group1_CheckChanged" />
        </td>
    </tr>
    <tr id="tr_ParticipantCapacity" runat="server">
        <td><asp:Label ID="lblCapacity" runat="server" Text="Capacity" /></td>
        <td></td>
    </tr>
    <tr id="tr_ParticipantOpinion" runat="server">
        <td><asp:Label ID="lblOpinion" runat="server" Text="Opinion" /></td>
        <td></td>
    </tr>
    <tr id="tr_Summary" runat="server">
        <td><asp:Label ID="Label3" runat="server" Text="Summary" /></td>
        <td>
            <asp:TextBox ID="txt_Summary" runat="server" TextMode="MultiLine" Rows="4" />
            <asp:RegularExpressionValidator ID="val_SummaryValidator" runat="server" ControlToValidate="txt_Summary" Display="Dynamic" />
        </td>
    </tr>
    <tr id="reviewtime" runat="server">
        <td><asp:Label ID="Label4" runat="server" Text="Review time (minutes)" /></td>
        <td>
            <asp:TextBox ID="txt_ReviewTime" runat="server" />
            <asp:CompareValidator ID="val_ReviewIDValidator" runat="server" ControlToValidate="txt_ReviewTime" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Review time must be a whole number." Display="Dynamic" />
        </td>
    </tr>
    <tr id="div_Watch" runat="server">
        <td><asp:Label ID="Label5" runat="server" Text="Watch" /></td>
        <td></td>
    </tr>
</table>
