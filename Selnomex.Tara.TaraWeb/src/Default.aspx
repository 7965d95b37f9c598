<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="Selnomex.Tara.TaraWeb._Default" %>
<html>
<head><title></title></head>
<body>
</body>
</html>
