<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CustomCommentSelector.ascx.cs" Inherits="Selnomex.Tara.TaraWeb.CommonControls.CustomCommentSelector" %>
