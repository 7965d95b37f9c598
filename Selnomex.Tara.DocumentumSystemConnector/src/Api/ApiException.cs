/*
 * Exception that carries an HTTP status code, the full response body and the response headers. Its
 * message joins the caller's text, the status and at most the first 512 characters of the body.
 * The three extra values are written to serialization data and read back under the same fixed
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Selnomex.Tara.DocumentumSystemConnector.Api {
    [Serializable]
    public partial class ApiException : Exception
    {
        public int StatusCode { get; }

        public string Response { get; }

        public IReadOnlyDictionary<string, IEnumerable<string>> Headers { get; }

        /// <summary>
        /// Only the message cuts the body to 512 characters; Response keeps the whole body. For
        /// example, a 2000-character body adds only characters 0 to 511 to the message. A null
        /// response throws here.
        /// </summary>
        public ApiException(string message, int statusCode, string response, IReadOnlyDictionary<string, IEnumerable<string>> headers, Exception innerException)
        : base(string.Format("{0}\n\nStatus: {1}\nResponse: \n{2}", message, statusCode, response.Substring(0, response.Length >= 512 ? 512 : response.Length)), innerException)
        {
            StatusCode = statusCode;
            Response = response;
            Headers = headers;
        }

        protected ApiException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            StatusCode = info.GetInt32("StatusCode");
            Response = info.GetString("Response");
            // These keys must match the names written in GetObjectData, or deserialization fails.
            Headers = (IReadOnlyDictionary<string, IEnumerable<string>>)info.GetValue("Headers", typeof(IReadOnlyDictionary<string, IEnumerable<string>>));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("StatusCode", StatusCode);
            info.AddValue("Response", Response);
            info.AddValue("Headers", Headers, typeof(IReadOnlyDictionary<string, IEnumerable<string>>));
        }

        public override string ToString()
        {
            // The full response body comes before the base text, so it appears ahead of the
            // message and stack trace.
            return "HTTP Response: \n\n" + Response + "\n\n" + base.ToString();
        }
    }
}
