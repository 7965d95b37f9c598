<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="FlexibleEditZone.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.FlexibleEditZone" %>
