/*
 * Sets the Xamarin.Essentials connectivity values and checks how ConnectivityInfo ranks connection
 * profiles and how the payment module's ConnectionHelper decides whether there is a connection.
 * xUnit creates a new instance for each test and calls Dispose after it. Dispose puts network
 * access back to Internet and the profiles back to WiFi alone, so one test's values do not reach
 * the next.
 */
using System;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Payment.Helpers;
using Xamarin.Essentials;
using Xunit;

namespace Elnobex.Tests.Device
{
    public class ConnectivityInfoTests : IDisposable
    {
        public void Dispose()
        {
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            Connectivity.ConnectionProfiles = new[] { ConnectionProfile.WiFi };
        }

        [Theory]
        [InlineData(ConnectionType.WiFi, ConnectionProfile.Cellular, ConnectionProfile.Ethernet, ConnectionProfile.WiFi)]
        [InlineData(ConnectionType.Ethernet, ConnectionProfile.Cellular, ConnectionProfile.Ethernet)]
        [InlineData(ConnectionType.Cellular, ConnectionProfile.Bluetooth, ConnectionProfile.Cellular)]
        [InlineData(ConnectionType.Other, ConnectionProfile.Bluetooth)]
        public void TheConnectionTypeIsPickedWiFiBeforeEthernetBeforeCellular(ConnectionType expected, params ConnectionProfile[] profiles)
        {
            // In each row the preferred profile comes last, so the result shows ranking rather
            // than position. Cellular, Ethernet and WiFi give WiFi; Cellular and Ethernet give
            // Ethernet; Bluetooth alone gives Other.
            Connectivity.ConnectionProfiles = profiles;

            Assert.Equal(expected, new ConnectivityInfo().GetConnectionType());
        }

        [Theory]
        [InlineData(NetworkAccess.None, false)]
        [InlineData(NetworkAccess.Unknown, false)]
        [InlineData(NetworkAccess.Local, true)]
        [InlineData(NetworkAccess.ConstrainedInternet, true)]
        [InlineData(NetworkAccess.Internet, true)]
        public void ThePaymentModuleCountsOnlyAKnownNetworkAsAConnection(NetworkAccess access, bool connected)
        {
            // None and Unknown count as no connection, while Local, ConstrainedInternet and
            // Internet all count as connected.
            Connectivity.NetworkAccess = access;

            Assert.Equal(connected, new ConnectionHelper(new ConnectivityInfo()).HasConnection());
        }
    }
}
