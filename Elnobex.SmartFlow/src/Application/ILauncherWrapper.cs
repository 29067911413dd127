/*
 * Wraps launching: checks whether a URI can open, opens a URI, or opens a map location with launch
 * options.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.Application
{
    public interface ILauncherWrapper
    {
        Task<bool> CanOpenAsync(string uri);
        Task OpenAsync(string uri);
        Task OpenAsync(Location location, MapLaunchOptions mapLaunchOptions);
    }
}
