/*
 * Turns Couchbase Lite query rows into typed objects by taking each row's single value, a property
 * dictionary, and converting it through a Json.NET JObject.
 */
using System.Collections.Generic;
using System.Linq;
using Couchbase.Lite.Query;
using Newtonsoft.Json.Linq;

namespace Elnobex.Mobile.Core.Data.Couchbase
{
    public static class ResultExtensions
    {
        /// <summary>
        /// The entities of query rows that selected all properties (SelectResult.All()).
        /// </summary>
        public static List<T> ToObjects<T>(this IEnumerable<Result> results)
        {
            return results
                .Select(result => ToObject<T>((IDictionary<string, object>)result.ToDictionary().Values.Single()))
                .ToList();
        }

        internal static T ToObject<T>(IDictionary<string, object> properties)
        {
            return JObject.FromObject(properties).ToObject<T>();
        }
    }
}
