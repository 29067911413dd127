/*
 * Turns a Xamarin.Essentials `Location` into a tracking `LocationUpdate`, returning null for a
 * null input.
 */
using Elnobex.Mobile.Tracking.Models;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Data.Mappers
{
    public class LocationMapper : ILocationMapper
    {
        public LocationUpdate? Map(Location? location)
        {
            if (location == null)
            {
                return null;
            }

            // `Timestamp.DateTime` drops the offset. A missing accuracy gives a false flag and 0,
            // and a missing course or speed becomes 0.
            var mappedLocation = new LocationUpdate(location.Latitude,
                location.Longitude,
                location.Timestamp.DateTime,
                location.Accuracy.HasValue,
                location.Accuracy ?? default,
                location.Course ?? default,
                location.Speed ?? default);
            return mappedLocation;
        }
    }
}
