<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DynamicCacheManifest.cs" Inherits="Selnomex.OfflineWeb.OfflineWeb.DynamicCacheManifest" %>CACHE MANIFEST
<%= manifest %>
NETWORK:
*
