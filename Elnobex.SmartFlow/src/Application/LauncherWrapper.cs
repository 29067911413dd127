/*
 * Passes calls straight to the Xamarin.Essentials Launcher and Map, so callers use
 * ILauncherWrapper rather than the static classes.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Application
{
    public class LauncherWrapper : ILauncherWrapper
    {
        public Task<bool> CanOpenAsync(string uri)
        {
            return Launcher.CanOpenAsync(uri);
        }

        public Task OpenAsync(string uri)
        {
            return Launcher.OpenAsync(uri);
        }

        public Task OpenAsync(Location location, MapLaunchOptions mapLaunchOptions)
        {
            // Opens the platform's map app at the location.
            return Map.OpenAsync(location, mapLaunchOptions);
        }
    }
}
