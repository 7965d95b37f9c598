<%@ WebHandler Language="C#" Class="Selnomex.Tara.TaraWeb.Services.TaraXMLRPC" %>
