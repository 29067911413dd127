/*
 * Identifies the site visit being completed by a string site ID and an integer drop ID.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class CompleteJourneySiteVisit
    {
        [JsonProperty("siteID")]
        public string SiteId { get; set; }

        /// <summary>
        /// A missing value deserializes to 0, not null.
        /// </summary>
        [JsonProperty("journeyDropID")]
        public int JourneyDropId { get; set; }
    }
}
