/*
 * Internal JourneyActivateBody variant that adds an activation time under the JSON key
 * activationTime.
 */
using System;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    internal class JourneyActivateBeforeDepartureOfFirstSiteVisit : JourneyActivateBody 
    {
        /// <summary>
        /// The Utc suffix is only in the C# name, and nothing in this class converts the value.
        /// </summary>
        [JsonProperty("activationTime")]
        public DateTime ActivationTimeUtc { get; set; }
    }
}
