/*
 * Base class for ASMX web services that gets the shared application manager when constructed and
 * sends back-end calls to a local or remote interface, depending on loopback mode. Login contexts
 * are looked up or stored by id, and are checked against the caller's host address and the service
 * path. Errors become SoapExceptions with an XML detail element: client faults for
 * TaraUserException, and server faults with a logged error id for anything else.
 */
using System;
using System.Reflection;
using System.Web.Services;
using System.Xml;
using System.Web.Services.Protocols;
using log4net;
using Selnomex.Tara.TaraWeb.Code;
using Selnomex.Tara.BSInterface;
using Selnomex.Tara.Common;

namespace Selnomex.Tara.TaraWeb.Services
{
	public class TaraAbstractWS : WebService
	{
		/// <summary>
		/// The log.
		/// </summary>
		static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Set once in the constructor and used by every helper below.
		/// </summary>
		protected TaraWeb.Code.AppManager _appMgr;

		public TaraAbstractWS()
		{
			_appMgr = TaraWeb.Code.AppManager.GetInstance(Application);
		}

		[WebMethod]
		public void EnableTrustedClient(string accessKey, string loginContextId)
		{
			try
			{
				LoginContext loginContext = _appMgr.FindLoginContext(Context, loginContextId, true);
				GetBsInterface().EnableTrustedClient(accessKey, loginContext, Context.Request.UserHostAddress, GetServiceRef());
			}
			catch (Exception x)
			{
				throw HandleException(x);
			}
		}

		protected BSInterface.BSInterface GetBsInterface()
		{
			// Loopback mode keeps calls on the in-process interface instead of the remote one.
			if (_appMgr.LoopbackMode)
			{
				return _appMgr.LocalBSInterface;
			}
			else
			{
				return _appMgr.BSInterface;
			}
		}

		protected string PrepareLoginContext(LoginContext loginContext, string accessKey)
		{
			// A missing context yields a null id and never reaches the back end.
			if (loginContext == null)
			{
				return null;
			}
			else
			{
				// The client is enabled before the context is stored, so a failure here leaves
				// nothing stored.
				GetBsInterface().EnableTrustedClient(accessKey, loginContext, Context.Request.UserHostAddress, GetServiceRef());
				_appMgr.StoreLoginContext(Context, loginContext);
				return loginContext.ContextId;
			}
		}

		protected LoginContext FindLoginContext(string loginContextId)
		{
			LoginContext loginContext = _appMgr.FindLoginContext(Context, loginContextId, true);
			log.Debug("Found context id " + loginContextId);
			// Sets the thread culture from the subject for the rest of this request, before
			// validation runs.
			CultureSwitch.SetThreadCulture(loginContext.SubjectDTO.CultureName, _appMgr.CultureConfig);
			GetBsInterface().ValidateTrustedClient(loginContext, GetServiceRef());
			return loginContext;
		}

		protected string GetServiceRef()
		{
			string vpath = Context.Request.ApplicationPath;
			// For example, ApplicationPath "/app" and FilePath "/app/Svc.asmx" give "Svc.asmx". At
			// the root, "/" becomes "" so that "/Svc.asmx" also gives "Svc.asmx".
			if (vpath == "/") 
			{
				vpath = "";
			}
			return Context.Request.FilePath.Substring(vpath.Length+1);
		}

		protected void ValidateAccessKey(string accessKey)
		{
			GetBsInterface().ValidateTrustedClient(accessKey, Context.Request.UserHostAddress, GetServiceRef());
		}

		/// <summary>
		/// Returns rather than throws, so callers write "throw HandleException(x)".
		/// </summary>
		protected Exception HandleException(Exception ex)
		{
			string msg;
			XmlQualifiedName code;
			XmlDocument doc = new XmlDocument();
			XmlElement detailElement =
				doc.CreateElement(
					SoapException.DetailElementName.Name,
					SoapException.DetailElementName.Namespace);

			if (ex is TaraUserException)
			{
				var tue = (TaraUserException)ex;
				msg = tue.UserMessage;
				code = SoapException.ClientFaultCode;

				var tueXml = doc.CreateElement("TaraUserException");
				detailElement.AppendChild(tueXml);
				tueXml.SetAttribute("ExceptionCodeMnemonic", tue.ExceptionCode.ToString());
				tueXml.SetAttribute("ExceptionCodeValue", ((int)tue.ExceptionCode).ToString());
				tueXml.SetAttribute("UserMessage", tue.UserMessage);
				tueXml.AppendChild(doc.CreateTextNode(tue.Message));

				// use level info for TEC_USER_NOT_KNOWN exceptions, warn for other TaraUserExceptions
				if(tue.ExceptionCode == TaraUserExceptionCode.TEC_USER_NOT_KNOWN)
                    {
					log.Info(tue.UserMessage);
                    }
                    else
                    {
			log.Warn("TaraUserException exception handling web service request", tue);
                    }
			}
			else
			{
				msg = ex.Message;
				code = SoapException.ServerFaultCode;
				var exXml = doc.CreateElement("Exception");
				detailElement.AppendChild(exXml);
				exXml.SetAttribute("Class", ex.GetType().FullName);
				// The same id goes into the fault detail and the error log, so the two can be
				// matched.
				var errorId = Logging.MakeErrorId();
				exXml.SetAttribute("ErrorId", errorId);
				exXml.AppendChild(doc.CreateTextNode(ex.Message));
				log.Error("Unexpected exception handling web service request. errorId=" + errorId, ex);
			}

			// The original exception is kept as the inner exception.
			return new SoapException(msg, code, "vendor.example/tara", detailElement, ex);
		}
	}
}
