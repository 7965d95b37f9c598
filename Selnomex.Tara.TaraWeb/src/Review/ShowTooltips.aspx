<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowTooltips.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowTooltips" %>
<table><%= strOutput %></table>
