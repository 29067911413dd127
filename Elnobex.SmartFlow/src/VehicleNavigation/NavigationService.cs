/*
 * Picks and opens an external navigation app for a destination. It prefers Copilot when a company
 * ID is stored for the active host system and the Copilot URI can be opened, then a TomTom bridge
 * device that can open Google Maps, then Google Maps itself. Every availability check asks the
 * launcher wrapper whether a URI from the URI provider can be opened. Vehicle profile calls are
 * passed to a setter given through Register, and until one is registered they report false.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.SmartFlow.Application;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Essentials;

namespace Elnobex.SmartFlow.VehicleNavigation
{
    public class NavigationService : INavigationService, IVehicleProfileSetter
    {
        private readonly IAppUriProvider _appUriProvider;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly ILauncherWrapper _launcherWrapper;
        /// <summary>
        /// A device counts as a bridge when its model string is contained in one of these entries;
        /// for example the model "Hub" matches "TomTom Hub".
        /// </summary>
        private readonly string[] _tomTomBridgeModels = { "TomTom", "TomTom Hub" };
        /// <summary>
        /// Stays null until Register is called, which is what IsVehicleProfilesSupported and
        /// SetVehicleProfileAsync test.
        /// </summary>
        private IVehicleProfileSetter _vehicleProfileSetter = null;

        public NavigationService(IAppUriProvider appUriProvider, IDeviceInfo deviceInfo, IHostSystemProvider hostSystemProvider, IPreferencesWrapper preferencesWrapper, ILauncherWrapper launcherWrapper)
        {
            _appUriProvider = appUriProvider;
            _deviceInfo = deviceInfo;
            _hostSystemProvider = hostSystemProvider;
            _preferencesWrapper = preferencesWrapper;
            _launcherWrapper = launcherWrapper;
        }

        public Task<bool> IsGoogleMapsSupportedAsync()
        {
            return _launcherWrapper.CanOpenAsync(_appUriProvider.GetGoogleMapsUri());
        }

        /// <summary>
        /// Copilot is only probed when Google Maps cannot be opened, so one supported app is enough
        /// for true.
        /// </summary>
        public async Task<bool> IsSatNavAvailableAsync()
        {
            var supported = await IsGoogleMapsSupportedAsync();
            if (!supported)
            {
                supported = await IsCopilotSupportedAsync();
            }
            return supported;
        }
        
        public bool IsVehicleProfilesSupported
        {
            get
            {
                return _vehicleProfileSetter != null;
            }
        }

        public async Task LaunchSatNavApplicationAsync(Location location, MapLaunchOptions options)
        {
            var copilotSupported = await IsCopilotSupportedAsync();
            if (copilotSupported)
            {
                // CONFIG is sent before STOPS, passing the stored company ID and the device ID as
                // the asset.
                await _launcherWrapper.OpenAsync($"{_appUriProvider.GetCopilotUri()}options?type=CONFIG&CompanyID={CopilotCompanyId()}&AssetID={_deviceInfo.DeviceId()}");
                // Invariant formatting keeps a '.' decimal separator whatever the current culture,
                // so a latitude is written as 51.5 and not 51,5.
                await _launcherWrapper.OpenAsync(FormattableString.Invariant($"{_appUriProvider.GetCopilotUri()}options?type=STOPS&Stop=||||||{location.Latitude}|{location.Longitude}"));
            }
            else
            {
                var isTomTomBridgeSupported = await IsTomTomBridgeSupported();
                
                if (isTomTomBridgeSupported)
                {
                    // NavigationMode.None opens a geo: URI that only shows the point. Any other
                    // mode uses google.navigation: to start routing to it.
                    var uri = options.NavigationMode == NavigationMode.None
                        ? FormattableString.Invariant($"geo:{location.Latitude},{location.Longitude}")
                        : FormattableString.Invariant($"google.navigation:q={location.Latitude},{location.Longitude}");
                    
                    await _launcherWrapper.OpenAsync(uri);
                    return;
                }

                var googleMapsSupported = await IsGoogleMapsSupportedAsync();
                // When no app is supported, nothing is launched and the method returns without
                // error.
                if (googleMapsSupported)
                {
                    await _launcherWrapper.OpenAsync(location, options);
                }
            }
        }

        public void Register(IVehicleProfileSetter profileSetter)
        {
            _vehicleProfileSetter = profileSetter;
        }

        /// <summary>
        /// Returns false without a registered setter. Otherwise it returns the setter's own result.
        /// </summary>
        public async Task<bool> SetVehicleProfileAsync(VehicleProfile vehicleProfile, CancellationToken cancellationToken)
        {
            var profileSet = _vehicleProfileSetter != null;
            if (profileSet)
            {
                profileSet = await _vehicleProfileSetter.SetVehicleProfileAsync(vehicleProfile, cancellationToken);
            }
            
            return profileSet;
        }
        
        private async Task<bool> IsCopilotSupportedAsync()
        {
            // A missing or whitespace company ID turns Copilot off without probing its URI.
            var supported = !string.IsNullOrWhiteSpace(CopilotCompanyId());
            if (supported)
            {
                supported = await _launcherWrapper.CanOpenAsync(_appUriProvider.GetCopilotUri());
            }
            return supported;
        }

        private string CopilotCompanyId()
        {
            // The value is stored per active host system ID and defaults to an empty string.
            return _preferencesWrapper.Get("SatNav.Copilot.CompanyId", string.Empty, _hostSystemProvider.ActiveSystemId);
        }

        private async Task<bool> IsTomTomBridgeSupported()
        {
            // The && operator short-circuits, so the model list is only checked once Google Maps
            // can be opened.
            return await IsGoogleMapsSupportedAsync() &&
                _tomTomBridgeModels.Any(x => x.Contains(_deviceInfo.Model()));
        }
    }
}
