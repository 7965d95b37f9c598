<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AJAXLogin.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Services.AJAXLogin" %><asp:Literal ID="lit_Subject" runat="server" />
