/*
 * Latitude and longitude pair; either value may be null.
 */
namespace Elnobex.SmartFlow.Communications.TmcService.Data
{
    public class Location
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }
}
