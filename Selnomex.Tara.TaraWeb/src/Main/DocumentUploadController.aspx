<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DocumentUploadController.aspx.cs" Inherits="Selnomex.Tara.TaraWeb.Main.DocumentUploadController" %>
<html>
<head><title></title></head>
<body>
</body>
</html>
