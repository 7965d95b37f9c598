/*
 * Razor resolves both full and partial views only through these ReviewMVC folder patterns, tried
 * in order, with {1} as controller name and {0} as view name.
 */
using System.Web.Mvc;
namespace Selnomex.Tara.TaraWeb
{
	public class CustomViewEngine : RazorViewEngine
	{
		public CustomViewEngine() : base()
		{
			string[] formats =  {
				// Main: controller views
				"~/ReviewMVC/Views/{1}/{0}.cshtml", 
				"~/ReviewMVC/Views/Shared/{0}.cshtml",

            	// Admin MVC
            	"~/ReviewMVC/Views/AdminMVC/{1}/{0}.cshtml"
			};

			this.PartialViewLocationFormats = formats;
			this.ViewLocationFormats = formats;
		}

	}
}
