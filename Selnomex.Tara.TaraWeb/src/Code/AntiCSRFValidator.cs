/*
 * Guards a request against cross-site forgery with up to two checks, each switched on by a
 * constructor flag. The header check requires the Origin header, or the Referer header when Origin
 * is absent, to share scheme, host and port with the request URL; a failure throws TaraException.
 * The token check hands the anti-forgery cookie and the X-RequestVerificationToken header to
 * AntiForgery.Validate, which throws when they do not match. The header check runs first, and with
 * both flags off ValidateRequest does nothing.
 */
#region Using Directives

using System;
using System.Linq;
using Selnomex.Tara.Common;

using System.Web;
using System.Web.Compilation;
using System.Web.Helpers;

#endregion Using Directives

namespace Selnomex.Tara.TaraWeb.Code
{
    public class AntiCSRFValidator
    {
        #region Declarations
        private readonly bool _validateOriginHeader;
        private readonly bool _useValidationTokens;
        #endregion Declarations

        #region Constructor
        public AntiCSRFValidator(bool validateOriginHeader,bool useValidationTokens)
        {
            _validateOriginHeader = validateOriginHeader;
            _useValidationTokens = useValidationTokens;
        }
        #endregion Constructor

        #region GeneralMethod
        /// <summary>
        /// Returns normally only when every enabled check passes; any failure surfaces as an
        /// exception rather than a return value.
        /// </summary>
        public virtual void ValidateRequest(HttpRequestBase request)
        {
            if (_validateOriginHeader)
            {
                ValidateOriginOrRefererHeader(request);
            }
            if (_useValidationTokens)
            {
                ValidateAntiCSRFToken(request);
            }
        }
        #endregion GeneralMethod
        #region ValidateOriginOrRefererHeader
        private void ValidateOriginOrRefererHeader(HttpRequestBase request)
        {
            HeaderValidationResult originValidationResult = ValidateOriginHeader(request);
            // Referer is consulted only when Origin is absent; an Origin that is present but from
            // another origin is rejected without looking at Referer.
            if (originValidationResult.Status == HeaderValidationStatus.NOT_PRESENT) // If no origin header then check the Referer header.
            {
                originValidationResult = ValidateRefererHeader(request);
            }
            if (originValidationResult.Status == HeaderValidationStatus.NOT_PRESENT)
            {
                throw new TaraException("neither origin nor referer header present");
            }
            if (originValidationResult.Status == HeaderValidationStatus.ERROR)
            {
                throw new TaraException(originValidationResult.ErrorMessage);
            }
        }
        #endregion ValidateOriginOrRefererHeader
        #region ValidateOriginHeader
        private HeaderValidationResult ValidateOriginHeader(HttpRequestBase request)
        {
            string originHeader = request.Headers["Origin"];
            if (string.IsNullOrEmpty(originHeader))
            {
                return new HeaderValidationResult(HeaderValidationStatus.NOT_PRESENT);
            }
            // Browsers send the literal text "null" for opaque origins, so it is treated as absent
            // and the Referer header decides instead.
            if (originHeader == "null")
            {
                return new HeaderValidationResult(HeaderValidationStatus.NOT_PRESENT);
            }
            if (UrlsHaveSameOrigin(request.Url.AbsoluteUri, originHeader))
            {
                return new HeaderValidationResult(HeaderValidationStatus.OK);
            }
            return new HeaderValidationResult(
                HeaderValidationStatus.ERROR,
                string.Format(
                    "invalid request origin {0} for request url {1}",
                    originHeader,
                    request.Url.AbsoluteUri));
        }
        #endregion ValidateOriginHeader
        #region ValidateRefererHeader
        private HeaderValidationResult ValidateRefererHeader(HttpRequestBase request)
        {
            string refererHeader = request.Headers["Referer"];
            if (string.IsNullOrEmpty(refererHeader))
            {
                return new HeaderValidationResult(HeaderValidationStatus.NOT_PRESENT);
            }
            if (UrlsHaveSameOrigin(request.Url.AbsoluteUri, refererHeader))
            {
                return new HeaderValidationResult(HeaderValidationStatus.OK);
            }
            return new HeaderValidationResult(
                HeaderValidationStatus.ERROR,
                string.Format(
                    "invalid request referer {0} for request url {1}",
                    refererHeader,
                    request.Url.AbsoluteUri));
        }
        #endregion ValidateRefererHeader
       
        #region UrlsHaveSameOrigin
        private bool UrlsHaveSameOrigin(string url1, string url2)
        {
            // The Compare method compares the scheme, host name, and port number.
            Uri u1 = new Uri(url1);
            Uri u2 = new Uri(url2);
            return Uri.Compare(u1, u2,
              UriComponents.SchemeAndServer, UriFormat.Unescaped,
              StringComparison.InvariantCulture) == 0;
        }
        #endregion UrlsHaveSameOrigin
        #region ValidateAntiCSRFToken
        private void ValidateAntiCSRFToken(HttpRequestBase request) // this validation is done by System.Web.Helpers.AntiForgery class.
        {
            // A missing cookie yields null through the ?. operator, and AntiForgery.Validate then
            // rejects the request. The header must be set by client script, because a form post
            // does not carry it.
            string cookieValue = request.Cookies[AntiForgeryConfig.CookieName]?.Value; // Cookie name : __RequestVerificationToken
            //Step 1: Retrieve values from cookie and header

            string headerValue = request.Headers["X-RequestVerificationToken"];
            //Step 2: Validate tokens
            AntiForgery.Validate(cookieValue, headerValue);
        }
        #endregion ValidateAntiCSRFToken
        #region CustomEnum
        private enum HeaderValidationStatus
        {
            OK,
            ERROR,
            NOT_PRESENT
        }
        #endregion CustomEnum
        #region CustomClass
        /// <summary>
        /// Immutable result of one header check; ErrorMessage is filled only for ERROR, which
        /// ValidateOriginOrRefererHeader then throws.
        /// </summary>
        private class HeaderValidationResult
        {
            public HeaderValidationStatus Status { get; private set; }
            public string ErrorMessage { get; private set; }
            public HeaderValidationResult(HeaderValidationStatus status, string errorMessage)
            {
                this.Status = status;
                this.ErrorMessage = errorMessage;
            }
            public HeaderValidationResult(HeaderValidationStatus status) : this(status, null) { }
        }
        #endregion CustomClass
    }
}
