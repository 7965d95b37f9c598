<%@ WebService Language="C#" Class="Selnomex.Tara.TaraWeb.ServicesInternal.SharepointWS" %>
