// Stand-in for Plugin.Connectivity: whether the machine the app runs on has a network, and its
// changes.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly Lazy<IConnectivity> Implementation = new Lazy<IConnectivity>(() => new ConnectivityImplementation());

        public static IConnectivity Current => Implementation.Value;
    }

    class ConnectivityImplementation : IConnectivity
    {
        public ConnectivityImplementation()
        {
            NetworkChange.NetworkAvailabilityChanged += (s, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}

namespace Plugin.Connectivity.Abstractions
{
    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    /// <summary>
    /// Only IsConnected and ConnectivityChanged exist; the plugin's IConnectivity also has
    /// ConnectionTypes, Bandwidths and reachability checks.
    /// </summary>
    public interface IConnectivity
    {
        bool IsConnected { get; }

        event ConnectivityChangedEventHandler ConnectivityChanged;
    }
}
