/*
 * Maps a Xamarin.Essentials location to a tracking LocationUpdate.
 */
using Elnobex.Mobile.Tracking.Models;


namespace Elnobex.SmartFlow.Data.Mappers
{
    public interface ILocationMapper
    {
        LocationUpdate Map(Xamarin.Essentials.Location location);
    }
}
