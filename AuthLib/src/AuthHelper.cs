/*
 * Builds the two SOAP clients that trusted-client authorization calls, one for the main web
 * service and one for impersonation. Each client is created on its first request from the URL in
 * AuthConfig and then kept in a static field, so later calls reuse it. A shared builder turns each
 * URL into an endpoint and picks a plain or TLS binding, sized with MaxReceivedMessageSize.
 */
using AuthLib.TaraWS;
using AuthLib.TaraWS3;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using ServiceModel = System.ServiceModel;

namespace AuthLib
{
    public static class AuthHelper
    {
        public const string AUTHENTICATOR = "SelleTra";

        private static TaraWSSoapClient _webServiceSoapClient;
        private static TaraWS3SoapClient _impersonationSoapClient;

        public static TaraWSSoap GetWebService()
        {
            // After the first call the client is cached, so changes to AuthConfig.WebServiceUrl
            // made later are not picked up.
            if (_webServiceSoapClient != null) return _webServiceSoapClient;

            var tupleWcfInfo = GetWcfInfo(AuthConfig.WebServiceUrl);

            _webServiceSoapClient = new TaraWSSoapClient(tupleWcfInfo.Item1, tupleWcfInfo.Item2);

            return _webServiceSoapClient;
        }

        public static TaraWS3Soap GetImpersonationService()
        {
            if (_impersonationSoapClient != null) return _impersonationSoapClient;

            var tupleWcfInfo = GetWcfInfo(AuthConfig.ImpersonationUrl);

            _impersonationSoapClient = new TaraWS3SoapClient(tupleWcfInfo.Item1, tupleWcfInfo.Item2);

            return _impersonationSoapClient;
        }

        /// <summary>
        /// Item1 is the binding and Item2 is the endpoint, matching the order the generated client
        /// constructors take them.
        /// </summary>
        private static Tuple<HttpBindingBase, EndpointAddress> GetWcfInfo(string address)
        {
            var endpointAddress = new EndpointAddress(address);
            HttpBindingBase binding = new ServiceModel.BasicHttpBinding();

            if (endpointAddress.Uri.Scheme.ToLowerInvariant() == "https")
                binding = new ServiceModel.BasicHttpsBinding();

            // This setting is applied to whichever binding was chosen. An unset AuthConfig value
            // is 0.
            binding.MaxReceivedMessageSize = AuthConfig.MaxReceivedMessageSize;

            return new Tuple<HttpBindingBase, EndpointAddress>(binding, endpointAddress);
        }
    }
}
