<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="GetComments.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Services.GetComments" %>
