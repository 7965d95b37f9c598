<%@ Application Inherits="SCIM.WebApiApplication" Language="C#" %>
