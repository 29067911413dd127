/*
 * Wraps a small journey record holding only an id and a route id under the lowercase journey
 * property. The nested Journey is separate from ResponseObjects.Journey.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class JourneyHolder
    {
        public Journey journey { get; set; }

        public class Journey
        {
            [JsonProperty("ID")]
            public int Id { get; set; }
            [JsonProperty("routeID")]
            public string routeId { get; set; }
        }
    }
}
