<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AlertPoll.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Services.AlertPoll" %><%= _alertType %><%= _alertMessage %>
