<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="ReviewMetricsValueCtrl.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.ReviewMetricsValueCtrl" %>
<%@ Import Namespace="Selnomex.Tara.BSInterface.DTOs" %>
<asp:Panel ID="Container" runat="server">
    <% if (ReviewMetricsValueDto != null && ReviewMetricsValueDto.Type == ReviewMetricsType.String) { %>
    <asp:TextBox ID="tbxString" runat="server" />
    <% } else if (ReviewMetricsValueDto != null && ReviewMetricsValueDto.Type == ReviewMetricsType.Integer) { %>
    <asp:TextBox ID="tbxInteger" runat="server" TextMode="Number" />
    <% } else if (ReviewMetricsValueDto != null && ReviewMetricsValueDto.Type == ReviewMetricsType.Selection) { %>
    <asp:DropDownList ID="ddlSelection" runat="server" />
    <% } %>
    <asp:Label ID="lblErrorMessage" runat="server" />
</asp:Panel>
