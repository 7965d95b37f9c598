<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ShowMarkupAjax.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ShowMarkupAjax" %>
