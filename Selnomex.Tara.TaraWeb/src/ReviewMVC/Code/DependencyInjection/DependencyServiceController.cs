/*
 * Resolves services for controllers by property injection. A static table maps an exact property
 * type to a factory that takes the request context. Each injection call walks the controller's
 * public properties marked with DependencyAttribute and invokes the matching factory once per
 * property. The table is built lazily on the first injection, and both public entry points share
 * one path, so MVC and Web API controllers get identical services.
 */
namespace Selnomex.Tara.TaraWeb.ReviewMVC.Code.DependencyInjection
{
    #region Using

    using Selnomex.Tara.BSInterface;
    using Selnomex.Tara.BusinessServices.FileFormats.PDF.Import;
    using Selnomex.Tara.Common;
    using Selnomex.Tara.TaraServiceIntf;
    using Selnomex.Tara.TaraWeb.Code;
    using Selnomex.Tara.TaraWeb.ReviewMVC.Code.Reviews;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Web;
    using System.Web.Http.Controllers;
    using System.Web.Mvc;
    using System.Web.Routing;

    #endregion

    public class DependencyServiceController
    {
        /// <summary>
        /// Keyed by exact property type, so a property declared as a base type or another interface
        /// of a registered type finds no entry and stays unset.
        /// </summary>
        static Dictionary<Type , Func<RequestContext, object>> DependencyServices;

        static void RegisterAllServices()
        {
            // Only the first call fills the table; later calls reuse it for the life of the app
            // domain.
            if( DependencyServices == null )
            {
                // Application-wide objects come from the AppManager instance and the login context
                // comes from the session. The strategies manager and PDF importer are created
                // fresh on every lookup.
                DependencyServices = new Dictionary<Type , Func<RequestContext, object>>
                                     {
	                                     { typeof( AppManager ) , ( context ) => AppManager.GetInstance( context.HttpContext.ApplicationInstance.Application ) } ,
	                                     { typeof( BSInterface ) , GetBsManager } ,
	                                     { typeof( LoginContext ) ,
		                                     ( context ) => TaraWeb.Code.SessionUtils.GetLoginContext( context.HttpContext.ApplicationInstance.Session ) } ,
	                                     { typeof( IReviewStrategiesManager ) , ( context ) => new ReviewStrategiesManager() } ,
	                                     { typeof( IPdfCommentsImporter ) , CreatePdfCommentsImporter } ,
	                                     {
		                                     typeof( AntiCSRFValidator ) ,
		                                     ( context ) => AppManager.GetInstance( context.HttpContext.ApplicationInstance.Application ).AntiCSRFValidator
	                                     } ,
	                                     { typeof( Func<string , string , string , IFileLogger> ) , GetFileLoggerFactory } ,
                                     };
            }
        }

        public static void InjectServices( IHttpController controller , RequestContext requestContext )
        {
            InjectServicesInternal( controller , requestContext );
        }

        public static void InjectServices( IController controller , RequestContext requestContext )
        {
            InjectServicesInternal( controller , requestContext );
        }

        static void InjectServicesInternal( object controller , RequestContext requestContext )
        {
            RegisterAllServices();

            // Inherited attributes count, since the lookup passes true for inherit.
            IEnumerable<PropertyInfo> injectedServicesProperties = controller.GetType()
			                                                                 .GetProperties()
			                                                                 .Where( p => p.GetCustomAttributes( typeof( DependencyAttribute ) , true )
					                                                                             .Any() );

            foreach( PropertyInfo injectedService in injectedServicesProperties )
            {
                Type injectedServiceType = injectedService.PropertyType;
                // Marked properties with no table entry, or without a setter, are skipped silently
                // rather than reported.
                if( DependencyServices.ContainsKey( injectedServiceType ) && injectedService.CanWrite )
                {
                    injectedService.SetValue( controller , DependencyServices[injectedServiceType].Invoke( requestContext ) );
                }
            }
        }

        static BSInterface GetBsManager( RequestContext context )
        {
            return AppManager.GetInstance( context.HttpContext.ApplicationInstance.Application ).BSInterface;
        }

        static IPdfCommentsImporter CreatePdfCommentsImporter( RequestContext context )
        {
            return new PdfCommentsImporter( GetBsManager( context ) , new IoHelper() );
        }

        /// <summary>
        /// Returns a factory, not a logger; each call of it builds a new FileLogger from the three
        /// strings passed.
        /// </summary>
        static Func<string , string , string , IFileLogger> GetFileLoggerFactory( RequestContext context )
        {
            return ( logDir , filename , destDir ) => new FileLogger( logDir , filename , destDir );
        }
    }
}
