<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ViewDocImage.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.ViewDocImage" %>
