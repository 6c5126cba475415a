// Stand-in for Quicker.Public.dll (Quicker's SDK): only the extension methods the callers use.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Quicker.Public.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static bool IsNullOrWhiteSpace(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        public static string JoinToString<T>(this IEnumerable<T> items, string separator)
        {
            return string.Join(separator, items);
        }

        /// <summary>Serialises with Json.NET: indented, nulls left out, defaults left out.</summary>
        public static string ToJson(this object obj, bool indented = false, bool ignoreNull = false, bool ignoreDefault = false)
        {
            var settings = new JsonSerializerSettings
            {
                Formatting = indented ? Formatting.Indented : Formatting.None,
                NullValueHandling = ignoreNull ? NullValueHandling.Ignore : NullValueHandling.Include,
                DefaultValueHandling = ignoreDefault ? DefaultValueHandling.Ignore : DefaultValueHandling.Include,
            };
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
