/*
 * Holds data for a trailer pickup: trailer, tractor, journey, profile and position fields, and
 * every one of them may be null except ForceChange.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class TrailerPickupRequestBody
    {
        public string AutomaticTrailerId { get; set; }
        public string OldTrailerId { get; set; }
        public string TractorId { get; set; }
        public int? JourneyId { get; set; }
        /// <summary>
        /// This is a plain bool, not a nullable one, so it reads false when a request never sets
        /// it.
        /// </summary>
        public bool ForceChange { get; set; }
        public int? JourneyDropId { get; set; }
        public string TrailerProfileName { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
