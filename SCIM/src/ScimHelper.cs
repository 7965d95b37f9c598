/*
 * Shared helpers: a lazily created SOAP client for the backend service, a wildcard wrapper for
 * search text, and a reflection-based property copier. CopyData reads and writes public properties
 * through getter and setter pairs cached per type. It skips the ObjectId and HomeWorkgroupId
 * properties and reports whether anything changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using AuthLib.TaraWS;
using SCIM.Config;

namespace SCIM
{
    public class ScimHelper
    {
        /// <summary>
        /// Created on the first GetWebService call and then reused for the whole process.
        /// </summary>
        private static AuthLib.TaraWS.TaraWSSoapClient _taraSoapClient;

        private static readonly Dictionary<Type, List<GetSetMethodInfo>> methodInfoCache =
            new Dictionary<Type, List<GetSetMethodInfo>>();

        private static readonly string[] exemptProperties =
        {
            "ObjectId",
            "HomeWorkgroupId"
        };

        /// <summary>
        /// Reads ScimConfig.WebserviceUrl and ScimConfig.MaxReceivedMessageSize, so
        /// Application_Start must have set them before the first call. An https URL selects the
        /// HTTPS binding; any other scheme gets the plain HTTP binding.
        /// </summary>
        public static TaraWSSoapClient GetWebService()
        {
            if (_taraSoapClient != null)
            {
                return _taraSoapClient;
            }

            var endpointAddress = new EndpointAddress(ScimConfig.WebserviceUrl);

            HttpBindingBase binding = new BasicHttpBinding();
            if (endpointAddress.Uri.Scheme.ToLowerInvariant() == "https")
            {
                binding = new BasicHttpsBinding();
            }

            binding.MaxReceivedMessageSize = ScimConfig.MaxReceivedMessageSize;

            _taraSoapClient = new TaraWSSoapClient(binding, endpointAddress);

            return _taraSoapClient;
        }

        /// <summary>
        /// Wraps the text in asterisks, so "ann" becomes "*ann*" and a null filter gives "**".
        /// </summary>
        public static string Searchify(string filter)
        {
            return "*" + filter + "*";
        }

        /// <summary>
        /// Copies each readable, publicly writable property from copyFrom to copyTo when the two
        /// ToString values differ, and returns true if any property was set. Values that are equal
        /// as text are skipped, for example 5 over 5. Types without their own ToString, such as
        /// lists, print their type name, so they count as changed only when one side is null.
        /// </summary>
        public static bool CopyData<TDto>(TDto copyTo, TDto copyFrom)
        {
            var hasChanges = false;

            // Get the methods from the provided type
            var gsMethods = GetTypeMethods(typeof(TDto));

            // Set the copyTo DTO properties
            foreach (var gs in gsMethods)
            {
                // Skip properties that are not able to be updated
                if (gs.GetMethod == null || gs.SetMethod == null)
                {
                    continue;
                }

                // Get the values of copyFrom properties
                object fromValue = gs.GetMethod.Invoke(copyFrom, null);
                object toValue = gs.GetMethod.Invoke(copyTo, null);

                // skip unchanged properties
                if (fromValue?.ToString() == toValue?.ToString())
                {
                    continue;
                }

                gs.SetMethod.Invoke(copyTo, new[] {fromValue});

                hasChanges = true;
            }

            return hasChanges;
        }

        /// <summary>
        /// Builds the getter and setter list once per type under a lock and then reuses it.
        /// GetGetMethod and GetSetMethod without arguments return only public accessors, so a
        /// private setter leaves SetMethod null and CopyData skips that property.
        /// </summary>
        private static IEnumerable<GetSetMethodInfo> GetTypeMethods(Type type)
        {
            lock (methodInfoCache)
            {
                if (methodInfoCache.ContainsKey(type))
                {
                    return methodInfoCache[type];
                }

                var properties = type.GetProperties();

                var infos = properties
                    .Where(pi => !exemptProperties.Contains(pi.Name))
                    .Select(pi => new GetSetMethodInfo(pi.CanRead ? pi.GetGetMethod() : null,
                        pi.CanWrite ? pi.GetSetMethod() : null)).ToList();

                methodInfoCache.Add(type, infos);
                return methodInfoCache[type];
            }
        }

        private class GetSetMethodInfo
        {
            public GetSetMethodInfo(System.Reflection.MethodInfo getMethod, System.Reflection.MethodInfo setMethod)
            {
                GetMethod = getMethod;
                SetMethod = setMethod;
            }

            public System.Reflection.MethodInfo GetMethod { get; }
            public System.Reflection.MethodInfo SetMethod { get; }
        }
    }
}
