/*
 * Captures the status code and body of an HTTP error response from a WebException; other failure
 * kinds are thrown again from the constructor.
 */
using System.IO;
using System.Net;

namespace Selnomex.Tara.VeevaVaultSystemConnector
{
    class VeevaWebException
    {
        internal VeevaWebException(WebException ex)
        {
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                StatusCode = (int)(((HttpWebResponse)ex.Response).StatusCode);

                // ResponseText stays null when there is no stream.
                Stream stream = ((HttpWebResponse)ex.Response).GetResponseStream();
                if (stream != null)
                {
                    ResponseText = new StreamReader(stream).ReadToEnd();
                }
            }
            else
            {
                throw ex;
            }
        }
        public int StatusCode { get;}
        string ResponseText { get; }

    }
}
