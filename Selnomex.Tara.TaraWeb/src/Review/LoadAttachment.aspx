<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="LoadAttachment.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.LoadAttachment" %>
