/*
 * Adds Web API attribute routes and three conventional API routes to the shared RouteTable, each
 * with a handler that gives controllers session access.
 */
using System.Web;
using System.Web.Http;
using System.Web.Http.WebHost;
using System.Web.Routing;
using System.Web.SessionState;

namespace Selnomex.Tara.TaraWeb
{
	public static class WebApiConfig
	{
		public static void Register(HttpConfiguration config)
		{
			config.MapHttpAttributeRoutes();

			RouteTable.Routes.MapHttpRoute(
				name: "DefaultApi",
				routeTemplate: "api/{controller}/{action}",
				defaults: new { id = RouteParameter.Optional }
			).RouteHandler = new SessionRouteHandler();

			RouteTable.Routes.MapHttpRoute(
					name: "api_controller_action_id",
					routeTemplate: "api/{controller}/{action}/{id}",
					defaults: new { id = RouteParameter.Optional }
				).RouteHandler = new SessionRouteHandler();

			// Controller is fixed to Documents and the action is the last segment, e.g.
			// api/reviews/7/documents/3/pages/0/Image.
			RouteTable.Routes.MapHttpRoute(
					name: "api_reviews_docs_pages_index_action",
					routeTemplate: "api/reviews/{reviewId}/documents/{documentId}/pages/{pageIndex}/{action}",
					defaults: new { controller = "Documents" }
				).RouteHandler = new SessionRouteHandler();
		}


		public class SessionRouteHandler : IRouteHandler
		{
			IHttpHandler IRouteHandler.GetHttpHandler(RequestContext requestContext)
			{
				return new SessionControllerHandler(requestContext.RouteData);
			}
		}

		/// <summary>
		/// IRequiresSessionState makes ASP.NET load read-write session state before the handler
		/// runs, so HttpContext.Session is available inside these API controllers.
		/// </summary>
		public class SessionControllerHandler : HttpControllerHandler, IRequiresSessionState
		{
			public SessionControllerHandler(RouteData routeData)
				: base(routeData)
			{ }
		}

	}
}
