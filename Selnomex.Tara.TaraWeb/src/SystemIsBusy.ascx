<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SystemIsBusy.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.SystemIsBusy" %>
    <div id="dialog_pleasewait" runat="server">
        <asp:Label ID="lbl_PRIsBusy" runat="server" />
        <asp:Label ID="lbl_PageWillRefresh" runat="server" />
    </div>
