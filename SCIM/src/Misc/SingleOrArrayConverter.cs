/*
 * Reads a JSON value that may be either a single item or an array of items into a List<T>. It only
 * reads; writing is switched off.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SCIM.Misc
{
    internal class SingleOrArrayConverter<T> : JsonConverter
    {
        public override bool CanWrite => false;

        /// <summary>
        /// Matches only the exact type List&lt;T&gt;, not other list or collection types.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(List<T>));
        }

        /// <summary>
        /// For example, "a" and ["a"] both give a one-item list. Anything that is not an array,
        /// including null, goes through the single-item branch.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            List<T> result;

            if (token.Type != JTokenType.Array)
            {
                result = new List<T>();
                result.Add(token.ToObject<T>());
            }
            else
                result = token.ToObject<List<T>>();

            return result;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
