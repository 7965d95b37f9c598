<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="UpdateEdit.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Review.UpdateEdit" %>
