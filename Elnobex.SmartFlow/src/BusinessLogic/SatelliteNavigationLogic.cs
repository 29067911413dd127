/*
 * Opens an external navigation app toward the current site visit, gated by a disclaimer-accepted
 * flag stored in preferences for the active host system. The show-disclaimer trigger launches
 * straight away once the flag is set, and returns true only when the disclaimer still has to be
 * shown. The start triggers set the flag and launch. When the navigation service supports vehicle
 * profiles, the tractor and trailer profiles are combined and sent to it first. If that fails, the
 * workflow moves to a vehicle-profile warning step instead of launching.
 */
using Elnobex.Mobile.CommonPages;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.VehicleNavigation;
using Elnobex.SmartFlow.Workflows;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using VehicleProfile = Elnobex.SmartFlow.Data.Tmc.VehicleProfile;

namespace Elnobex.SmartFlow.BusinessLogic
{
    public class SatelliteNavigationLogic : BaseLogic
    {
        private readonly INavigationService _navigationService;

        public SatelliteNavigationLogic(BaseLogicParameters parameters, INavigationService navigationService) : base(parameters)
        {
            _navigationService = navigationService;
        }

        public async Task<bool> TriggerShowSatNavDisclaimerAsync()
        {
            // Defaults to false when nothing is stored for the active system.
            bool disclaimerAccepted = PreferencesWrapper.Get("SatelliteNavigation.DisclaimerAccepted", false, HostSystemProvider.ActiveSystemId);

            if (disclaimerAccepted)
            {
                await LaunchSatelliteNavigationAsync();
            }

            // When already accepted, navigation is launched and false is returned, whatever the
            // launch result was.
            return !disclaimerAccepted;
        }

        public async Task<bool> TriggerStartSatNavAsync()
        {
            PreferencesWrapper.Set("SatelliteNavigation.DisclaimerAccepted", true.ToString(), HostSystemProvider.ActiveSystemId);
            return await LaunchSatelliteNavigationAsync();
        }

        public async Task<bool> TriggerStartSatNavWithoutProfileSetupAsync()
        {
            PreferencesWrapper.Set("SatelliteNavigation.DisclaimerAccepted", true.ToString(), HostSystemProvider.ActiveSystemId);
            // Skips the vehicle-profile step even when the service supports profiles, so no
            // warning can be raised.
            return await LaunchSatelliteNavigationAsync(true);
        }

        public Task<bool> TriggerResetSatNavDisclaimerAcceptedFlagAsync()
        {
            // Clearing the flag makes the next show-disclaimer trigger return true again.
            PreferencesWrapper.Set("SatelliteNavigation.DisclaimerAccepted", false.ToString(), HostSystemProvider.ActiveSystemId);
            return Task.FromResult(true);
        }

        #region Private methods

        /// <summary>
        /// Returns false only after completing the warning step. It returns true after a launch,
        /// and also when there is no site, once the alert is dismissed.
        /// </summary>
        private async Task<bool> LaunchSatelliteNavigationAsync(bool skipVehicleProfileSetup = false)
        {
            var vehicleProfileWarningRequired = _navigationService.IsVehicleProfilesSupported && !skipVehicleProfileSetup;
            
            if (vehicleProfileWarningRequired)
            {
                vehicleProfileWarningRequired = !await SetVehicleProfileAsync();
            }

            if (vehicleProfileWarningRequired)
            {
                // Completes the current step with the "VehicleProfileWarning" outcome, so the
                // workflow routes there instead of launching.
                await App.CurrentWorkflow.CurrentStep.CompleteStep("VehicleProfileWarning", true);
                return false;
            }

            var site = App?.TmcUserSession?.JourneyFlowData?.CurrentSiteVisit?.Site;

            if (site == null)
            {
                await AlertService.DisplayOKAlert(Strings.Navigation, Strings.NoLocationSpecified);
                return true;
            }

            var location = new Location()
            {
                Latitude = System.Convert.ToDouble(site.Latitude),
                Longitude = System.Convert.ToDouble(site.Longitude)
            };

            var options = new MapLaunchOptions()
            {
                Name = site.Name,
                NavigationMode = NavigationMode.Driving
            };

            await _navigationService.LaunchSatNavApplicationAsync(location, options);
            return true;
        }

        private async Task<bool> SetVehicleProfileAsync()
        {
            var tractorProfile = App?.TmcUserSession?.Tractor?.Profile;
            var trailerProfile = App?.TmcUserSession?.Trailer?.Profile;
            // A missing profile counts as valid. For example, a valid tractor profile with no
            // trailer passes, while an invalid tractor profile fails without calling the service.
            var hasValidProfileForNavigation = (tractorProfile == null || tractorProfile.IsValidForNavigation) &&
                (trailerProfile == null || trailerProfile.IsValidForNavigation);

            if (hasValidProfileForNavigation)
            {
                // The token cancels after 5000 ms. A cancellation thrown by the service is caught
                // by the general catch and treated as failure.
                using var cts = new CancellationTokenSource(5000);

                try
                {
                    var vehicleProfile = VehicleProfile.Combine(tractorProfile, trailerProfile);
                    await _navigationService.SetVehicleProfileAsync(vehicleProfile, cts.Token);
                }
                catch (NavigationAppException ex)
                {
                    Logger.LogException(Mobile.Logging.LogLevel.Error, ex);
                    // Either failure makes the method return false, which leads the caller to the
                    // warning step.
                    hasValidProfileForNavigation = false;
                }
                catch (System.Exception ex)
                {
                    Logger.LogException(Mobile.Logging.LogLevel.Error, ex);
                    hasValidProfileForNavigation = false;
                }
            }

            return hasValidProfileForNavigation;
        }

        #endregion
    }
}
