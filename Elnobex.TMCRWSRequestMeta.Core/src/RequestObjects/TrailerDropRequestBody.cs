/*
 * Holds data for a trailer drop: a tractor identifier, with the journey and position left
 * nullable.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class TrailerDropRequestBody
    {
        public string TractorId { get; set; }
        public int? JourneyId { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
