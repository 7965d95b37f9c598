<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ToolbarShowTooltips.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ToolbarShowTooltips" %>
<%= strOutput %>
