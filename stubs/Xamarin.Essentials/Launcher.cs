// Stand-in for Xamarin.Essentials Launcher and Map on the phone: both start a VIEW activity for the
// URI through the Mono.Android stand-in, which hands it to the host like any other app start.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        /// <summary>Any absolute URI can be handed to the phone to open.</summary>
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(Uri.TryCreate(uri, UriKind.Absolute, out _));

        public static Task OpenAsync(string uri)
        {
            Android.App.Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)));
            return Task.CompletedTask;
        }
    }

    public enum NavigationMode { None, Default, Bicycling, Driving, Transit, Walking }

    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; }
    }

    public static class Map
    {
        /// <summary>Driving opens turn-by-turn navigation to the location; otherwise the map shows it.</summary>
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            var latLong = string.Format(CultureInfo.InvariantCulture, "{0},{1}", location.Latitude, location.Longitude);
            var uri = options?.NavigationMode == NavigationMode.Driving
                ? "google.navigation:q=" + latLong
                : "geo:" + latLong + "?q=" + latLong + (string.IsNullOrEmpty(options?.Name) ? string.Empty : "(" + Uri.EscapeDataString(options.Name) + ")");
            return Launcher.OpenAsync(uri);
        }
    }
}
