<%@ Application Codebehind="Global.asax.cs" Inherits="Selnomex.Tara.TaraWeb.Global" Language="C#" %>
