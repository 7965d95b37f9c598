/*
 * Starts the web application. It registers MVC areas, Web API and MVC routes and filters, sets
 * certificate checking for outgoing calls, configures JSON output, and copies app settings into
 * ScimConfig and AuthLib.AuthConfig. Several values go into both, so the SCIM layer and the auth
 * library share one service URL, client id and message size. These settings are in place before
 * any request arrives, and ScimHelper.GetWebService reads them when it builds its client.
 */
using System;
using System.Configuration;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using SCIM.Config;
using SCIM.Misc;

namespace SCIM
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            RouteTable.Routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Sets up Web API routes and the exception handler here, before the MVC filters and
            // routes.
            GlobalConfiguration.Configure(WebApiConfig.Register);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            RouteConfig.RegisterRoutes(RouteTable.Routes);

            // Accept only valid HTTPS certificates on server-server
            System.Net.ServicePointManager.ServerCertificateValidationCallback += (sender, certificate, chain, errors) => errors == System.Net.Security.SslPolicyErrors.None;

            MediaTypeFormatterCollection formatters = GlobalConfiguration.Configuration.Formatters;
            JsonMediaTypeFormatter jsonFormatter = formatters.JsonFormatter;
            jsonFormatter.SerializerSettings.Converters.Add(new StringEnumConverter {CamelCaseText = true});
            JsonSerializerSettings settings = jsonFormatter.SerializerSettings;
            settings.Formatting = Formatting.Indented;
            settings.ContractResolver = new OverrideableCamelCasePropertyNamesContractResolver();
            jsonFormatter.SupportedMediaTypes.Add(new MediaTypeHeaderValue("application/scim+json"));

            var clientId = ConfigurationManager.AppSettings["ClientId"];

            ScimConfig.ClientId = clientId;
            AuthLib.AuthConfig.ClientId = clientId;

            AuthLib.AuthConfig.ImpersonationUsername = ConfigurationManager.AppSettings["ImpersonationUsername"];

            var extSource = ConfigurationManager.AppSettings["ImpersonationExtSource"];

            ScimConfig.ImpersonationExtSource = extSource;
            AuthLib.AuthConfig.ImpersonationExtSource = extSource;

            AuthLib.AuthConfig.AuthAccessKey = ConfigurationManager.AppSettings["AuthAccessKey"];

            AuthLib.AuthConfig.WebServiceAccessKey = ConfigurationManager.AppSettings["WebServiceAccessKey"];

            var webserviceUrl = ConfigurationManager.AppSettings["WebserviceUrl"];

            ScimConfig.WebserviceUrl = webserviceUrl;
            AuthLib.AuthConfig.WebServiceUrl = webserviceUrl;

            AuthLib.AuthConfig.ImpersonationAccessKey = ConfigurationManager.AppSettings["ImpersonationAccessKey"];

            AuthLib.AuthConfig.ImpersonationUrl = ConfigurationManager.AppSettings["ImpersonationUrl"];

            // int.Parse throws if the setting is missing or not a number, which stops startup; the
            // same applies to the two group ids and the token lifetime.
            var maxReceivedMessageSize = int.Parse(ConfigurationManager.AppSettings["MaxReceivedMessageSize"]);

            ScimConfig.MaxReceivedMessageSize = maxReceivedMessageSize;
            AuthLib.AuthConfig.MaxReceivedMessageSize = maxReceivedMessageSize;

            // ScimGroupDto compares each member's login sources against this value to decide which
            // members it lists.
            ScimConfig.ScimExtSource = ConfigurationManager.AppSettings["ScimExtSource"];

            // Becomes the parent of every workgroup built by ScimGroupDto.GetWorkgroupDto.
            ScimConfig.ScimParentGroupId = int.Parse(ConfigurationManager.AppSettings["ScimParentGroupId"]);
            ScimConfig.ScimHomeWorkgroupId = int.Parse(ConfigurationManager.AppSettings["ScimHomeWorkgroupId"]);
            ScimConfig.DefaultWorkgroupRole = ConfigurationManager.AppSettings["DefaultWorkgroupRole"];

            // The setting is read as seconds; for example, 3600 gives TimeSpan(0,0,0,3600), which
            // is one hour.
            AuthLib.AuthConfig.AccessTokenLifetime =
                new TimeSpan(0, 0, 0, int.Parse(ConfigurationManager.AppSettings["AccessTokenLifetime"]));

            // Enum.Parse here is case-sensitive and throws if the setting names no
            // BearerTokenModeEnum member.
            AuthLib.AuthConfig.BearerTokenMode =
                (AuthLib.AuthConfig.BearerTokenModeEnum) Enum.Parse(typeof(AuthLib.AuthConfig.BearerTokenModeEnum), ConfigurationManager.AppSettings["BearerTokenMode"]);

        }

        protected void Application_BeginRequest(
            System.Object sender,
            EventArgs e
        )
        {
        }
    }
}
