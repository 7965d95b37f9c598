/*
 * Wires the ASP.NET application and session lifecycle events. At startup it swaps in the custom
 * view engine and registers areas, filters, Web API and MVC routes, bundles and the controller
 * factory, then sets anti-forgery and header options. Each request gets a number under a shared
 * lock in BeginRequest, stored in Context.Items, and EndRequest lowers the in-flight count only
 * when that key is present. PreRequestHandlerExecute sets the culture and ends PreCompile requests
 * early, and AcquireRequestState sends logged-in users who have not agreed to the license to the
 * agreement page.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Optimization;
using System.Web.Routing;
using System.Globalization;
using System.Web.Http;

using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.Common;
using System.ComponentModel;
using System.Web.Configuration;
using System.Configuration;
using System.Web.Helpers;


namespace Selnomex.Tara.TaraWeb
{
	/// <summary>
	/// Summary description for Global.
	/// </summary>
	public class Global : System.Web.HttpApplication
	{
		private static readonly log4net.ILog log = 
			log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// _requestNumber counts requests since startup and _currentRequests counts those still in
		/// flight; both are shared by all threads and changed only under lockobj.
		/// </summary>
		private static int _requestNumber;
		private static int _currentRequests;
		private static Object lockobj = new Object();
	
		public Global()
		{
			InitializeComponent();
		}	
		
		/// <summary>
		/// ASP.NET gives maxRequestLength in kilobytes; 4096 is returned when the httpRuntime
		/// section cannot be read as an HttpRuntimeSection.
		/// </summary>
		private int GetMaxRequestLength()
		{
			int maxRequestLength = 4096;

			HttpRuntimeSection httpRuntimeSection = System.Configuration.ConfigurationManager.GetSection("system.web/httpRuntime")
				as HttpRuntimeSection;
			if (httpRuntimeSection != null)
			{
				maxRequestLength = httpRuntimeSection.MaxRequestLength;
			}

			return maxRequestLength;
		}

		/// <summary>
		/// Telemetry is on only when the flag parses as true (default false) and an application id
		/// is set, so a missing id turns it off even with the flag on.
		/// </summary>
		private bool EnableTelemetry()
		{
			return Utils.ParseOptionalBool(ConfigurationManager.AppSettings["Tara.Web.EnableTelemetry"], false)
				&& !string.IsNullOrEmpty(ConfigurationManager.AppSettings["Tara.Web.JalroroApplicationId"]);
		}

		protected void Application_Start(Object sender, EventArgs e)
		{
			// Clearing first drops the default WebForms and Razor engines, so view lookup uses
			// only CustomViewEngine's locations.
			ViewEngines.Engines.Clear();
			ViewEngines.Engines.Add(new CustomViewEngine());
			AreaRegistration.RegisterAllAreas();
			FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
			// Web API routes go into RouteTable before RouteConfig adds its routes, so the api
			// templates are checked ahead of the catch-all Default route.
			GlobalConfiguration.Configure(WebApiConfig.Register);
			RouteConfig.RegisterRoutes(RouteTable.Routes);
			
			// Bundling of CSS and JS stays on when Tara.Web.MashCssAndJs is absent.
			BundleConfig.RegisterBundles(BundleTable.Bundles,
				Utils.ParseOptionalBool(ConfigurationManager.AppSettings["Tara.Web.MashCssAndJs"], true),
                EnableTelemetry());

			ControllerConfig.RegisterControllerFactory();


			//put our data in application - not to be confused with session
			Application["MaxRequestLength"] = GetMaxRequestLength();
            //ASP.NET MVC 5.2.3 new token stored feature        
            AntiForgeryConfig.SuppressXFrameOptionsHeader = true;
            // A missing setting assigns null, which is the property's default.
            AntiForgeryConfig.UniqueClaimTypeIdentifier = ConfigurationManager.AppSettings["Tara.Web.ExtraCsrfUniqueClaimTypeIdentifier"];
            // Stops MVC from adding its version header to responses.
            MvcHandler.DisableMvcResponseHeader = true;

        }
		
		protected void Session_Start(Object sender, EventArgs e)
		{

		}

		protected void Application_BeginRequest(Object sender, EventArgs e)
		{
			// Runs outside the try, so an exception here skips the catch below and is not logged
			// by this handler.
			AppManager.Init(Context);

			try
			{
                // Timestamp at the start is to ensure locking on the individual file when multi-file download happens.
                Context.Items["_Global_Asax_BeginRequest"] = DateTime.Now.ToString("yyyyMMddHHmmssfff");

				int requestNumber;
				int currentRequests;
                // Increment and snapshot happen together so the logged pair is consistent; with 5
                // requests served and 2 open, this request becomes number 6 with 3 in flight.
                lock (lockobj)
				{
					_requestNumber++;
					_currentRequests++;
					requestNumber = _requestNumber;
					currentRequests = _currentRequests;
				}
			
				// EndRequest uses this key both to read the number back and to decide whether to
				// decrement _currentRequests.
				Context.Items["requestNumber"] = requestNumber;
				LogBeginningOrEndRequest(requestNumber, currentRequests, true);

				AppManager.GetInstance(Context.Application).ResetFileUploadTimeout(Context);

				// Starting with IE 11 they ignore this
				Response.AddHeader("X-UA-Compatible", "IE=Edge");

				// Prevent a server response header from being sent
				Context.Response.Headers.Remove("Server");
			}
			catch (Exception exc)
			{
				log.Error(exc);
			}

		}

		private void LogBeginningOrEndRequest(int requestNumber, int currentRequests, bool beginning)
		{
			if (!log.IsDebugEnabled) { return; } //important check because of string length and message null

			// Alert-poll URLs are logged only when Tara.Web.LogAlertPoll equals "true" in any
			// case; a missing value means no log line, and every other URL is logged.
			bool logBegin;
			
			//if this is an alertpoll request we should only log it if it's turned on manually in the Web.config
			if (Request.Url.AbsoluteUri.ToLower(System.Globalization.CultureInfo.InvariantCulture).Contains("/alertpoll.aspx"))
			{
				string logValue = AppManager.GetInstance(Context.Application).GetWebConfig("Tara.Web.LogAlertPoll");
				logBegin = ((logValue != null) && (logValue.ToLower(System.Globalization.CultureInfo.InvariantCulture) == "true"));
			} 
			else 
			{
				// otherwise, log it
				logBegin = true;
			}

			if (logBegin)
			{
				// Doubled braces print literal braces, giving lines such as "BeginRequest: {6,3}
				// GET" followed by the full URL.
				log.Debug(
					String.Format(
					"{0}Request: {{{1},{2}}} {3} {4}", 
					 beginning ? "Begin" : "End", requestNumber, currentRequests, 
					 Request.HttpMethod, Request.Url.AbsoluteUri)
					);
			}	

		}

		protected void Application_PreRequestHandlerExecute(Object sender, EventArgs e)
		{
			try
			{
				AppManager.GetInstance(Context.Application).SetCulture(Context);

				/////////////////////////////////
				// POST /ReviewMVC/Admin/Compile
				/////////////////////////////////
				var PreCompileQueryParamValue = Request["PreCompile"];

				// when precompiling we just want to run the model, not execute fully.
				// if a query parameter PreCompile exists, we complete the request right away.
				if (PreCompileQueryParamValue != null)
				{
					// Request["PreCompile"] searches query string, form, cookies and server
					// variables, so a value in any of them ends the request before its handler
					// runs.
					Response.End();
					return;
				}

			}
			catch (Exception exc)
			{
				log.Error(exc);
			}

		}

		protected void Application_EndRequest(Object sender, EventArgs e)
		{
			try
			{
				// A request without the key never reached the increment in BeginRequest, so the
				// counts are left unchanged.
				if (Context.Items.Contains("requestNumber"))
				{
					int currentRequests;
					lock (lockobj)
					{
						_currentRequests--;
						currentRequests = _currentRequests;
					}
					int requestNumber = (int)Context.Items["requestNumber"];
					LogBeginningOrEndRequest(requestNumber, currentRequests, false);
				}

			}
			catch (Exception)
			{
			}

			
		}
		
		protected void Application_AcquireRequestState(Object sender, EventArgs e)
		{
			// Only requests whose session holds UserLoginSession are checked; requests without
			// session state skip the license check.
			if ((HttpContext.Current != null) 
				&& (HttpContext.Current.Session != null) 
				&& (HttpContext.Current.Session["UserLoginSession"] != null))
			{
				if (Utils.ParseOptionalBool(ConfigurationManager.AppSettings["Tara.Web.SuppressRegulatoryPolicies"], false))
				{
					return;
				}

				if (AppManager.GetInstance(Application).BSInterface.IsInOfflineMode())
				{
					return;
				}
				
                var userLoginSession = HttpContext.Current.Session["UserLoginSession"];

                var loginContext = ((UserLoginSession)userLoginSession)?.LoginContext;
				// LicenseAgreed is compared as a nullable bool, so a null login context gives
				// null, which is not equal to false, and no redirect happens; the agreement page
				// itself is excluded so the redirect cannot loop.
				if ((loginContext?.SubjectDTO.LicenseAgreed == false) && !Request.Url.AbsoluteUri.ToLower(System.Globalization.CultureInfo.InvariantCulture).Contains("main/useragreement.aspx"))
				{
					String viaLogin = ((Request.UrlReferrer != null) && Request.UrlReferrer.AbsolutePath.ToLower(System.Globalization.CultureInfo.InvariantCulture).Contains("loginpage.aspx")) ? "ViaLogin=Y" : "ViaLogin=N";

					// A referrer query is reused with ViaLogin appended; only without one is a new
					// query built with ReturnUrl set to the current path, e.g. a login-page
					// referrer without a query gives ?ViaLogin=Y&ReturnUrl= plus the encoded path.
					String query = ((Request.UrlReferrer != null) && !String.IsNullOrEmpty(Request.UrlReferrer.Query)) ? Request.UrlReferrer.Query + "&" + viaLogin : "";

					if (String.IsNullOrEmpty(query))
					{
						query = "?" + viaLogin + "&ReturnUrl=" + HttpUtility.UrlEncode(Request.Url.PathAndQuery);
					}
					// Response.Redirect with only a URL also ends the response.
					Response.Redirect(AppManager.GetInstance(Application).RootUrl + "/Main/UserAgreement.aspx" + query);
				}
			}
		}

		protected void Application_AuthenticateRequest(Object sender, EventArgs e)
		{
						
		}

		protected void Application_Error(Object sender, EventArgs e)
		{
			// Every unhandled error is passed with the current context to AppManager.
			AppManager.GetInstance(Application).HandleError(Context);
        }

		protected void Session_End(Object sender, EventArgs e)
		{
			AppManager.GetInstance(Application).SessionEnd(Session);
		}

		protected void Application_End(Object sender, EventArgs e)
		{
			AppManager.GetInstance(Application).ApplicationEnd();
		}			
	
		#region Component Designer generated code
		
		//Required by the Web Form Designer.
		private IContainer components { get; set; }
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
		}
		#endregion

	}
}
