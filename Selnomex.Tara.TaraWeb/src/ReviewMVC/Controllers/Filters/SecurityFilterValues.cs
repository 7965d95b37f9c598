using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;

namespace Selnomex.Tara.TaraWeb.ReviewMVC.Controllers.Filters
{
    /// <summary>
    /// Reads the ids the security filters check from the bound action parameters.
    /// </summary>
    public static class SecurityFilterValues
    {
        /// <summary>
        /// The value of the parameter marked with the attribute, or of a property so marked on a
        /// bound model; null when none is marked or the value is missing.
        /// </summary>
        public static object FindMarkedValue(IEnumerable<ParameterDescriptor> parameters, IDictionary<string, object> values, Type attributeType)
        {
            foreach (var parameter in parameters)
            {
                object value;
                values.TryGetValue(parameter.ParameterName, out value);
                if (parameter.IsDefined(attributeType, true))
                {
                    return value;
                }
                if (value == null)
                {
                    continue;
                }
                var property = value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.IsDefined(attributeType, true));
                if (property != null)
                {
                    return property.GetValue(value);
                }
            }
            return null;
        }

        /// <summary>
        /// The value bound to the named parameter, the name compared without case; null when the
        /// action has no such parameter.
        /// </summary>
        public static object FindNamedValue(IDictionary<string, object> values, string name)
        {
            return values.FirstOrDefault(v => string.Equals(v.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        }

        /// <summary>
        /// An int, or text holding one, as an int; null for anything else.
        /// </summary>
        public static int? ToId(object value)
        {
            int id;
            if (value is int)
            {
                return (int)value;
            }
            if (value != null && int.TryParse(value.ToString(), out id))
            {
                return id;
            }
            return null;
        }
    }
}
