/*
 * Builds the MVC route table, where the first matching route wins. Requests for .axd, .aspx and
 * .asmx are ignored so their handlers serve them, attribute routes come next, then the review
 * routes with numeric ids, and the Default controller/action/id route last as a catch-all.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace Selnomex.Tara.TaraWeb
{
	public class RouteConfig
	{
		/// <summary>
		/// Matches only non-empty runs of ASCII digits: reviews/42 matches, reviews/abc and
		/// reviews/-1 do not.
		/// </summary>
		private const string IntegerConstraint = "^[0-9]+$";
		public static void RegisterRoutes(RouteCollection routes)
		{
			routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
			routes.IgnoreRoute("{*allaspx}", new { allaspx = @".*\.aspx(/.*)?" });
			routes.IgnoreRoute("{*allasmx}", new { allasmx = @".*\.asmx(/.*)?" });
			routes.MapMvcAttributeRoutes();

			// document management

			routes.MapRoute(
				"ManageReview_ReviewId", 
				"managereview/{reviewId}",
				new {controller = "ManageReview", action = "Index", id = ""},
				new
				{ 
					reviewId = IntegerConstraint
				}
			);

			routes.MapRoute(
				"ManageReview_ReviewId_ImportAnnotation", 
				"managereview/{reviewId}/ImportAnnotation",
				new { controller = "ManageReview", action = "ImportAnnotation", id = "" },
				new
				{
					reviewId = IntegerConstraint
				}
			);

			routes.MapRoute(
				"ManageReview_ReviewId_UploadAnnotation",
				"managereview/{reviewId}/UploadAnnotation",
				new { controller = "ManageReview", action = "UploadAnnotation", id = "" },
				new
				{
					reviewId = IntegerConstraint
				}
			);

			// document reader - without docId in the route

			routes.MapRoute(
				"Reviews_ReviewId",
				"reviews/{id}",
				new { controller = "Reviews", action = "Index", id = UrlParameter.Optional, docId = UrlParameter.Optional },
				new
				{
					id = IntegerConstraint
				}
			);

			// document reader - with docId in the route

			routes.MapRoute(
				"Reviews_ReviewId_DocumentId",
				"reviews/{id}/docs/{docId}",
				new { controller = "Reviews", action = "Index", id = UrlParameter.Optional, docId = UrlParameter.Optional },
				new
				{
					docId = IntegerConstraint,
					id = IntegerConstraint
				}
			);


			// With no controller default, a URL must name one; reviews/abc fails the numeric
			// constraint above and lands here as controller Reviews, action abc.
			routes.MapRoute(
				"Default", 
				"{controller}/{action}/{id}", 
				new {action = "Index", id = UrlParameter.Optional}
				);
		}
	}
}
