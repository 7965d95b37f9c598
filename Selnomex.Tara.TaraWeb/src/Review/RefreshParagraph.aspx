<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="RefreshParagraph.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.RefreshParagraph" %>
<%= _xml %>
