/*
 * Base class for internal ASMX web services: it picks the business-service interface, finds and
 * trusts login contexts, and turns any exception into a SoapException. SharepointWS operations
 * call FindLoginContext first, which also sets the thread culture, then use GetBsInterface for the
 * work, and wrap failures with throw HandleException(ex). Trust ties an access key to the caller's
 * IP address and the service path from GetServiceRef.
 */
using System;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.BSFactory;
using System.Web.Services.Protocols;
using System.Xml;
using Selnomex.Tara.Common;
using System.Reflection;
using log4net;
using System.Web.Services;
using Selnomex.Tara.TaraWeb.Code;

namespace Selnomex.Tara.TaraWeb.ServicesInternal
{
    public class InternalAbstractWS : WebService
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected AppManager _appMgr;
        public InternalAbstractWS ()
        {
            _appMgr = AppManager.GetInstance(Application);
        }

        [WebMethod]
        public void EnableTrustedClient(string accessKey, string loginContextId)
        {
            try
            {

                var callerContext = _appMgr.FindLoginContext(Context, loginContextId, true);

                // Trust for accessKey is granted on behalf of the caller's login context and is
                // tied to the caller's IP address and this service's path.
                GetBsInterface().EnableTrustedClient(accessKey, callerContext, Context.Request.UserHostAddress, GetServiceRef());

            }
            catch (System.Exception ex)
            {
                // HandleException converts the error, so the client receives a SOAP fault rather
                // than the raw exception.
                throw HandleException(ex);
            }
        }

        protected BSInterface.BSInterface GetBsInterface()
        {
            // LoopbackMode selects LocalBSInterface; otherwise AppManager's BSInterface serves
            // every call made through this method.
            if (_appMgr.LoopbackMode)
            {
                return _appMgr.LocalBSInterface;
            }
            else
            {

                return _appMgr.BSInterface;
            }
        }

        // Store the LoginContext in appMgr and return its contextId.
        // Optionally, accessKey can be specified to grant access
        // to the context.
        protected string PrepareLoginContext(LoginContext loginContext, string accessKey)
        {

            if (loginContext == null)
            {
                return null;
            }

            // Trust is enabled before the context is stored, so if EnableTrustedClient throws, the
            // context is never stored and no id is returned.
            GetBsInterface().EnableTrustedClient(accessKey, loginContext, Context.Request.UserHostAddress, GetServiceRef());


            _appMgr.StoreLoginContext(Context, loginContext);

            return loginContext.ContextId;
        }


        // Logging should start immediately after loginContext is found
        protected LoginContext FindLoginContext(string loginContextId)
        {
            var loginContext = _appMgr.FindLoginContext(Context, loginContextId, true);
            log.Debug("Found context id " + loginContextId);

            // Switches the current thread's culture to the subject's CultureName, using
            // AppManager's culture configuration, before the caller does any work.
            CultureSwitch.SetThreadCulture(loginContext.SubjectDTO.CultureName, _appMgr.CultureConfig);


            return loginContext;
        }

        protected string GetServiceRef()
        {
            string appPath = Context.Request.ApplicationPath;
            if (appPath == "/")
            {
                appPath = "";
            }
            // Strips the application path and its slash: ApplicationPath "/tara" with FilePath
            // "/tara/ServicesInternal/SharepointWS.asmx" gives
            // "ServicesInternal/SharepointWS.asmx". A root app's "/" is emptied first, so
            // "/x.asmx" gives "x.asmx".
            return Context.Request.FilePath.Substring(appPath.Length + 1);
        }

        protected void ValidateAccessKey(string accessKey)
        {

            GetBsInterface().ValidateTrustedClient(accessKey, Context.Request.UserHostAddress, GetServiceRef());
        }

        /// <summary>
        /// Handles the exception thrown by the service operation
        /// </summary>
        /// <param name="ex">The server generated exception</param>
        /// <returns>SoapException. The exception thrown back to the client</returns>
        protected Exception HandleException(Exception ex)
        {
            string exceptionMessage;
            XmlQualifiedName faultCodeLocation;
            XmlDocument doc = new XmlDocument();
            XmlElement detailNode = doc.CreateElement(SoapException.DetailElementName.Name,
                SoapException.DetailElementName.Namespace);

            // A user exception becomes a client fault that carries the user message and the
            // exception code in both mnemonic and numeric form. Its technical Message goes into
            // the element text, and it is logged as a warning.
            if (ex is TaraUserException)
            {
                TaraUserException tex = (TaraUserException)ex;
                exceptionMessage = tex.UserMessage;
                faultCodeLocation = SoapException.ClientFaultCode;

                XmlElement userExceptionElement = doc.CreateElement("TaraUserException");
                detailNode.AppendChild(userExceptionElement);
                userExceptionElement.SetAttribute("ExceptionCodeMnemonic", tex.ExceptionCode.ToString());
                userExceptionElement.SetAttribute("ExceptionCodeValue", ((int)(tex.ExceptionCode)).ToString());
                userExceptionElement.SetAttribute("UserMessage", tex.UserMessage);
                userExceptionElement.AppendChild(doc.CreateTextNode(tex.Message));

                log.Warn("TaraUserException exception handling web service request", tex);
            }
            else
            {

                // Any other exception becomes a server fault. Its class and a fresh error id go
                // into both the detail and the log entry, so an id a client reports can be matched
                // to the logged error.
                exceptionMessage = ex.Message;
                faultCodeLocation = SoapException.ServerFaultCode;

                XmlElement userExceptionElement = doc.CreateElement("Exception");
                detailNode.AppendChild(userExceptionElement);
                userExceptionElement.SetAttribute("Class", ex.GetType().FullName);

                string errorId = Logging.MakeErrorId();
                userExceptionElement.SetAttribute("ErrorId", errorId);
                userExceptionElement.AppendChild(doc.CreateTextNode(ex.Message));

                log.Error("Unexpected exception handling web service request. errorId="+errorId, ex);
            }


            // The exception is returned, not thrown, so callers write throw HandleException(ex);
            // the original exception is kept as the inner exception.
            return new SoapException(exceptionMessage, faultCodeLocation,
                 "solratia.com/tara", detailNode, ex);
        }
    }
}
