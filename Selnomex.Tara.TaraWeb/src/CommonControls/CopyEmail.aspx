<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CopyEmail.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CopyEmail" %>
<%@ Register TagPrefix="tb" Namespace="Selnomex.Tara.TaraWeb.Code.TagBlock" Assembly="Selnomex.Tara.TaraWeb" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>E-mail addresses</title></head>
<body>
<tb:TagBlock ID="TagBlock1" runat="server" />
<tb:StyleTag ID="StyleTag1" runat="server" />
<form id="form1" runat="server">
    <h3>
        <asp:Literal ID="ltrReview" runat="server" Visible="false" Text="Participants of review {0}" />
        <asp:Literal ID="ltrDistributionList" runat="server" Visible="false" Text="Members of distribution list {0}" />
        <asp:Literal ID="ltrWorkgroup" runat="server" Visible="false" Text="Members of workgroup {0}" />
        <asp:Literal ID="ltrTaskgroup" runat="server" Visible="false" Text="Members of taskgroup {0}" />
    </h3>
    <asp:Literal ID="ltrNoEntry" runat="server" Visible="false" Text="There are no e-mail addresses to copy." />
    <asp:Repeater ID="rptEmailList" runat="server" OnItemDataBound="rptEmailList_ItemDataBound">
        <ItemTemplate><asp:Literal ID="ltrEmailEntry" runat="server" /></ItemTemplate>
        <SeparatorTemplate>; </SeparatorTemplate>
    </asp:Repeater>
</form>
</body>
</html>
