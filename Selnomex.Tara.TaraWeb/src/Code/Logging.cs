/*
 * Handles unhandled web exceptions. HandleException always sends the exception to log4net, then,
 * unless errors are configured to be ignored, classifies it with AnalyzeError. For the two types
 * that IsLogged accepts, it writes a text file named by a timestamp id. That file holds the
 * exception, request properties, headers, parameters, session and context items, version data and
 * view state, with credential headers, password-like keys and cookie values masked. GetErrorDetail
 * reads such a file back by id, and GetErrorRedirectUrl builds the error page link carrying the
 * type and optional id. Static helpers find password-like keys and password-mode text boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Reflection;
using System.Text;

using Selnomex.Tara.Common;
using log4net;
using log4net.Core;

namespace Selnomex.Tara.TaraWeb.Code
{
    public class Logging
    {
        /// <summary>
        /// Error ids are 17 digits running from year down to millisecond, so ids sort in time
        /// order; the id is also the file name.
        /// </summary>
        public const string             LOG_DATE_FORMAT = "yyyyMMddHHmmssfff";
        /// <summary>
        /// Key in HttpContext.Items under which WriteErrorFile looks for a List&lt;string&gt; of
        /// extra parameter names to mask.
        /// </summary>
        public const string             KEY_REDACTED_ITEMS = "KEY_REDACTED_ITEMS";
        /// <summary>
        /// Matched case-insensitively anywhere in a key, so "Password" and "newpassw1" both match.
        /// </summary>
        public const string             REDACTED_TERM_PASSW = "passw";

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ErrorId stays null for types that IsLogged rejects, because no file is written for them.
        /// </summary>
        public class ErrorInfo
        {
			public string 			ErrorId;
			public ErrorType 		ErrorType;
		}

		/// <summary>
		/// Request properties skipped in the property dump; several hold cookies, form data, the
		/// query string or whole collections that are dumped, masked, in their own sections.
		/// </summary>
		private static readonly string[] _excludePropertyNames = new string[] {
			"AcceptTypes", "Browser", "ClientCertificate", "Cookies", "Files", "Filter",
			"Form", "Headers", "InputStream", "LogonUserIdentity", "Params", "QueryString",
			"RawUrl", "ServerVariables", "Url", "UserLanguages"
		};

		/// <summary>
		/// Skipped in the parameter dump: raw header blocks would bypass header masking, the raw
		/// query string would bypass parameter masking, and view state gets its own section.
		/// </summary>
		private static readonly string[] _excludeParamNames = new string[] {
			"ALL_HTTP", "ALL_RAW", "QUERY_STRING",
			"__VIEWSTATE", "__EVENTVALIDATION"
		};

		/// <summary>
		/// Both plain header names and their server-variable forms are listed, because
		/// request.Params also contains server variables; matching ignores case.
		/// </summary>
		private static readonly string[] _redactedHeaderNames = new string[] {
			"Cookie", "Authorization", "HTTP_COOKIE", "HTTP_AUTHORIZATION"
		};

		public enum ErrorType
		{
			PAGE_NOT_FOUND,
			OTHER,
			HTTP_VALIDATION,
			PARTICIPANT_PRIVILEGE,
			NULL_REFERENCE,
			COMPARISON_DOCUMENT,
			REVIEW_DOES_NOT_EXIST,
			NO_REVIEW_CONTROLLER,
			SERVER_INIT_FAIL,
			T_SCHEMAINFO_NOT_EXIST,
			VERSION_NOT_TALLY,
			OLD_DOCUMENT_NOT_SUPPORTED
		}

		private HashSet<String> 		_excludedProperties;
		private HashSet<String> 		_excludedParams;
		private string 					_errorPath;
        private bool                    _ignoreErrors;
		private string 					_rootUrl;

        private AppManager              _appMgr;

        /// <summary>
        /// Leaves every field at its default, including a null AppManager.
        /// </summary>
        public Logging() {}

		public Logging(AppManager appMgr)
		{
		    _appMgr = appMgr;
            // _errorPath ends in "/", so an error id plus ".txt" can be appended directly.
            // bool.Parse throws if the setting is missing or is not "true"/"false".
            _errorPath = appMgr.AppDir + "/" + appMgr.GetWebConfig("Tara.Error.LogDir") + "/";
            _rootUrl = appMgr.RootUrl;
            _ignoreErrors = bool.Parse(appMgr.GetWebConfig("Tara.Error.IgnoreErrors"));

            _excludedProperties = new HashSet<string>(_excludePropertyNames);
            _excludedParams = new HashSet<string>(_excludeParamNames);
		}

		// returns null to indicate no error page required
		public virtual ErrorInfo HandleException(Exception ex, HttpContext context)
		{
			// Logged before the ignore check, so log4net gets every exception even when no file or
			// error page results.
			log.Error(ex);

			if (_ignoreErrors)
			{
				return null;
			}

			try
			{
				if (ex == null)
				{
                    // A null exception is replaced so that AnalyzeError and WriteErrorFile always
                    // get an object.
                    ex = new Exception(Resources.Code.CustomResource2);
				}

				ErrorInfo ctx = new ErrorInfo();
				ctx.ErrorType = AnalyzeError(ex);
                // Only OTHER and NULL_REFERENCE get an id and a file. Other types still return an
                // ErrorInfo, and its redirect URL carries no errorid.
                if (IsLogged(ctx.ErrorType))
                {
                    ctx.ErrorId = MakeErrorId();

                    //log exception
                    WriteErrorFile(ctx, ex, context);
                }
                return ctx;
			}
			catch (Exception e)
			{
				// If classification or file writing fails, no error page is requested.
				log.Error(e);
				return null;			// no redirect needed
			}
		}

        public bool IsLogged(ErrorType errorType)
        {
            switch (errorType)
            {
                case ErrorType.PAGE_NOT_FOUND:
                case ErrorType.HTTP_VALIDATION:
                case ErrorType.PARTICIPANT_PRIVILEGE:
                case ErrorType.COMPARISON_DOCUMENT:
                case ErrorType.REVIEW_DOES_NOT_EXIST:
                case ErrorType.NO_REVIEW_CONTROLLER:
                case ErrorType.SERVER_INIT_FAIL:
                case ErrorType.T_SCHEMAINFO_NOT_EXIST:
                case ErrorType.VERSION_NOT_TALLY:
                case ErrorType.OLD_DOCUMENT_NOT_SUPPORTED:
                    return false;
                case ErrorType.OTHER:
                case ErrorType.NULL_REFERENCE:
                    return true;
                default:
                    // Reached only by an ErrorType value not listed above.
                    throw new ArgumentException();
            }
        }

        public bool IgnoreErrors { get { return _ignoreErrors; } }

		public static string MakeErrorId()
		{
			// Uses local time.
			return DateTime.Now.ToString(LOG_DATE_FORMAT);
		}

		public void WriteErrorFile(ErrorInfo errInfo, Exception ex, HttpContext context)
		{
            HttpRequest request = context.Request;
			// An existing file with the same id is overwritten.
			string fileName = _errorPath + errInfo.ErrorId + ".txt";
			StreamWriter sw = new StreamWriter(fileName);
            sw.WriteLine("Date:        " + DateTime.Now.ToString("F"));
            sw.WriteLine("Error Id:    " + errInfo.ErrorId.ToString());
			sw.WriteLine("Error Type:  " + errInfo.ErrorType);
			sw.WriteLine("Message:     " + Utils.GetInnermostMessage(ex));
			sw.WriteLine(ex.ToString());
			
			// Each section has its own try/catch, so a failure in one section still lets the later
			// sections be written.
			NewSection(sw, "Request Properties");
			try
			{
				// Reflection reads every public property except the excluded ones. A getter that
				// throws is recorded as "<<cannot evaluate>>" instead of ending the section.
				PropertyInfo[] props = request.GetType().GetProperties();
				foreach (PropertyInfo prop in props)
				{
					if (!_excludedProperties.Contains(prop.Name))
					{
						object value;
						try
						{
							value = prop.GetValue(request, null);
						}
						catch
						{
							value = "<<cannot evaluate>>";
						}
						WriteObject(sw, prop.Name, value);
					}
				}
			}
			catch
			{
			}

			NewSection(sw, "HTTP Headers");
			try
			{
				foreach (string key in request.Headers)
				{
					object headerValue = request.Headers[key];
					if (IsRedactedHeader(key))
					{
						headerValue = "<<redacted>>";
					}
					WriteObject(sw, key, headerValue);
				}
			}
			catch
			{
			}

			NewSection(sw, "All Request Parameters");
			try
			{
                // AddRange changes the list stored in context.Items itself, so the names found
                // here stay in that list after this call.
                List<String> redactedItems = context.Items[KEY_REDACTED_ITEMS] as List<String>;
                if (redactedItems == null)
                {
                    redactedItems = new List<String>();
                }
                
                redactedItems.AddRange(FindRedactedItems(context.Request.QueryString));
                redactedItems.AddRange(FindRedactedItems(context.Request.Form));

				foreach (string key in request.Params)
				{
					if (!_excludedParams.Contains(key))
					{
						object value = request.Params[key];
						// A value is masked if its key was listed by a caller, contains "passw",
						// is a credential header name, or names a cookie (Params also includes
						// cookies).
						if (redactedItems.Contains(key) || IsRedactedTerm(key) || IsRedactedHeader(key)
							|| (key != null && request.Cookies[key] != null))
						{
							value = "<<redacted>>";
						}
						WriteObject(sw, key, value);
					}
				}
			}
			catch
			{
			}

			NewSection(sw, "Session Variables");
			try
			{
				foreach (string key in context.Session)
				{
					WriteObject(sw, key, context.Session[key]);
				}
			}
			catch
			{
			}

			NewSection(sw, "Context Items");
			try
			{
				foreach (DictionaryEntry item in context.Items)
				{
					WriteObject(sw, item.Key, item.Value);
				}
			}
			catch
			{
			}

			NewSection(sw, "System Version");
			try
			{
                if (null != _appMgr.BSInterface)
				{
                    sw.WriteLine("BSManager version: " + ObjectToString(_appMgr.BSInterface.GetServerVersion()));
                }
			}
			catch
			{
			}

			try
			{
				foreach (Assembly asm in AssemblyUtils.ListLoadedAssemblies())
				{
					try
					{
						AssemblyName asmName = asm.GetName();
						sw.WriteLine(asmName.Name + " version " + ObjectToString(asmName.Version) + 
                            " (" + ObjectToString(asmName.FullName) + ")");
					}
					catch
					{
					}
				}
			}
			catch
			{
			}

			NewSection(sw, "ViewState");
			try
			{
				// View state and event validation are left out of the parameter dump and written
				// here in their own sections.
				sw.WriteLine(Logging.ObjectToString(request.Params["__VIEWSTATE"]));
			}
			catch
			{
			}

			NewSection(sw, "EventValidation");
			try
			{
				sw.WriteLine(Logging.ObjectToString(request.Params["__EVENTVALIDATION"]));
			}
			catch
			{
			}
						
			sw.Close();
		}

		private static bool IsRedactedHeader(string key)
		{
			// Null keys, which NameValueCollection allows, are never masked as headers.
			if (key == null)
			{
				return false;
			}
			foreach (string name in _redactedHeaderNames)
			{
				if (string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		private void NewSection(StreamWriter sw, string s)
		{
			sw.WriteLine();
			sw.WriteLine("------------------------------------");
			sw.WriteLine(s + ":");
		}

		private void WriteObject(StreamWriter sw, object caption, object value)
		{
			try
			{
				sw.WriteLine(ObjectToString(caption) + " = " + ObjectToString(value));
			}
			catch
			{
			}
		}

        /// <summary>
        /// A ToString that throws gives a placeholder, so one bad value doesn't lose the line.
        /// </summary>
        private static String ObjectToString(object o)
        {
            try
            {
                if (null == o) { return "null"; }

                return o.ToString();
            }
            catch
            {
                return "<<cannot evaluate>>";
            }
        }

		public ErrorType AnalyzeError(Exception ex)
		{
			// Only one HttpUnhandledException wrapper is removed. If it has no inner exception, ex
			// becomes null, no type pattern matches, and the result is OTHER.
			if (ex is HttpUnhandledException)
			{
				ex = ex.InnerException;
			}
			switch (ex)
			{
				case HttpRequestValidationException rNull:
					return ErrorType.HTTP_VALIDATION;
				case HttpException httpException when httpException.GetHttpCode() == 404:
					return ErrorType.PAGE_NOT_FOUND;
				// A TaraUserException with any code not matched below falls through to OTHER.
				case TaraUserException taraException when taraException.ExceptionCode == TaraUserExceptionCode.NOT_A_REVIEWER:
					return ErrorType.PARTICIPANT_PRIVILEGE;
				case TaraUserException taraException when taraException.ExceptionCode == TaraUserExceptionCode.REVIEW_DOES_NOT_EXIST:
					return ErrorType.REVIEW_DOES_NOT_EXIST;
				case TaraUserException taraException when taraException.ExceptionCode == TaraUserExceptionCode.DOCUMENT_FORMAT_NOT_TYPE_TARA_OR_STAR:
					return ErrorType.COMPARISON_DOCUMENT;
                case TaraUserException taraException when taraException.ExceptionCode == TaraUserExceptionCode.DEMO_VF_DOES_NOT_SUPPORT_RECENT_VERSION:
                    return ErrorType.OLD_DOCUMENT_NOT_SUPPORTED;
				case NullReferenceException rNull:
					return ErrorType.NULL_REFERENCE;
				default:
					return ErrorType.OTHER;
			}
		}
		
		public string GetErrorDetail(string errorId)
		{
			string fileName = _errorPath + errorId + ".txt";
			// Both paths are made absolute, and ids that resolve outside the error directory (for
			// example "../x") return an empty string.
			string baseDir = Path.GetFullPath(_errorPath);
			string fullFileName = Path.GetFullPath(fileName);
			if (!fullFileName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
			{
				return "";
			}
			StreamReader sr = new StreamReader(fullFileName);
			try
			{
				return sr.ReadToEnd();
			}
			catch
			{
				return "";
			}
			finally
			{
				sr.Close();
			}
		}

		public string GetErrorRedirectUrl(ErrorInfo errInfo)
		{
			return GetErrorRedirectUrl(errInfo.ErrorType, errInfo.ErrorId);
		}

		public string GetErrorRedirectUrl(ErrorType errorType)
		{
			return GetErrorRedirectUrl(errorType, null);
		}

		/// <summary>
		/// For example, NULL_REFERENCE with id "X" gives _rootUrl +
		/// "/Public/ErrorPage.aspx?errorType=NULL_REFERENCE&amp;errorid=X"; a null id leaves out
		/// the errorid part.
		/// </summary>
		private string GetErrorRedirectUrl(ErrorType errorType, string errorId)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(_rootUrl).Append("/Public/ErrorPage.aspx")
				.Append("?errorType=").Append(errorType.ToString());
			if (errorId != null)
			{
				sb.Append("&errorid=").Append(errorId);
			}
			return sb.ToString();
		}

        public static List<String> FindRedactedItems(System.Collections.Specialized.NameValueCollection collection)
        {
            List<String> redactedList = new List<String>();
            
            // Enumerating a NameValueCollection yields its keys; a null key is skipped by
            // IsRedactedTerm.
            foreach (String key in collection)
            {
                if (IsRedactedTerm(key))
                {
                    redactedList.Add(key);
                }
            }

            return redactedList;
        }

        /// <summary>
        /// Walks the whole control tree depth-first and appends each password-mode TextBox to the
        /// caller's list; it never clears the list.
        /// </summary>
        public static void FindAllRedactedControls(System.Web.UI.ControlCollection controls, List<System.Web.UI.Control> redactedControls)
        {
            foreach (System.Web.UI.Control c in controls)
            {
                if (IsPasswordTextbox(c))
                {
                    redactedControls.Add(c);
                }
                FindAllRedactedControls(c.Controls, redactedControls);
            }
        }

        public static bool IsPasswordTextbox(System.Web.UI.Control control)
        {
            System.Web.UI.WebControls.TextBox textbox = control as System.Web.UI.WebControls.TextBox;
            return textbox != null && textbox.TextMode == System.Web.UI.WebControls.TextBoxMode.Password;
        }

        public static bool IsRedactedTerm(String key)
        {
            return key != null && key.IndexOf(Logging.REDACTED_TERM_PASSW, StringComparison.OrdinalIgnoreCase) >= 0;
        }
	}
}
