<%@ WebService Language="C#" Class="Selnomex.Tara.TaraWeb.Services.TaraWS3" %>
