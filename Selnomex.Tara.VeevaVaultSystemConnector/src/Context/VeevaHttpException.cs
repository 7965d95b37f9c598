/*
 * Turns a failed web request into an exception that carries the HTTP status code and the response
 * body. FromWebException reads both from the WebException's response, logs them at debug level,
 * and builds the exception through the private constructor, which keeps the WebException as the
 * inner exception.
 */
using System;
using System.IO;
using System.Net;
using log4net;
using System.Reflection;

namespace Selnomex.Tara.VeevaVaultSystemConnector.Context
{
    public class VeevaHttpException : Exception
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public WebException WebException { get; }
        public int HttpStatusCode { get; }
        public string HttpResponse { get; }

        private VeevaHttpException(string message, WebException wex, int httpStatusCode, string httpResponse) : base(message, wex)
        {
            WebException = wex;
            HttpStatusCode = httpStatusCode;
            HttpResponse = httpResponse;
        }

        public static VeevaHttpException FromWebException(string requestUrl, WebException wex)
        {
            // If the response is missing or is not an HttpWebResponse, the cast or read throws,
            // and a plain Exception naming the URL is thrown instead of returned.
            try
            {
                var responseCode = (int)((HttpWebResponse)wex.Response).StatusCode;
                var responseStream = ((HttpWebResponse)wex.Response).GetResponseStream();
                // A null response stream gives an empty body rather than failing.
                var veevaResponse = responseStream == null ? "" : new StreamReader(responseStream).ReadToEnd();
                var exceptionMessage = $"Unexpected response from URL {requestUrl}. Http Status {responseCode} response {veevaResponse}";
                Log.Debug(exceptionMessage, wex);
                return new VeevaHttpException(exceptionMessage, wex, responseCode, veevaResponse);
            }
            catch (Exception)
            {
                throw new Exception("Unexpected error fetching Url " + requestUrl, wex);
            }
        }
    }
}
