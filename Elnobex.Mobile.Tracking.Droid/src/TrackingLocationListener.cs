/*
 * Receives Android location callbacks and forwards them to the callbacks held in the tracking
 * parameters. Each fix becomes a LocationUpdate, is passed to OnLocationUpdate, and is then kept
 * in a static property shared by all listener instances. GPS provider enable and disable events
 * trigger OnStatusChanged.
 */
using System;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Tracking.Models;
using ILogger = Elnobex.Mobile.Logging.ILogger;

namespace Elnobex.Mobile.Tracking.Droid
{
    public class TrackingLocationListener : Java.Lang.Object, ILocationListener
    {
        private readonly ILogger _logger;
        private readonly PlatformTrackingParms _parms;

        public TrackingLocationListener(PlatformTrackingParms parms)
        {
            _logger = Elnobex.Mobile.IocContainer.IoC.ServiceLocator.Resolve<ILogger>();
            _parms = parms ?? throw new ArgumentNullException(nameof(parms));
        }

        public static LocationUpdate? LastLocationUpdate { get; private set; }

        // Interface 

        public void OnLocationChanged(Location location)
        {
            try
            {
                // When no update callback is set, the fix is dropped and LastLocationUpdate keeps
                // its previous value.
                if (_parms.OnLocationUpdate != null)
                {
                    // The timestamp is the time this callback runs, in UTC, not the time the fix
                    // was taken.
                    var updateTime = DateTime.UtcNow;
                    var locationUpdate = new LocationUpdate(
                        location.Latitude,
                        location.Longitude,
                        updateTime,
                        location.HasAccuracy,
                        location.Accuracy,
                        location.Bearing,
                        location.Speed);
                    _parms.OnLocationUpdate(locationUpdate);
                    // The fix is stored only after the callback returns. If the callback throws,
                    // the previous value stays and the exception is logged below.
                    LastLocationUpdate = locationUpdate;
                }
            }
            catch (Exception exception)
            {
                _logger.LogException(Elnobex.Mobile.Logging.LogLevel.Error, exception);
            }
        }

        public void OnProviderDisabled(string provider)
        {
            // Only the GPS provider is watched, so status changes for a provider chosen through
            // LocationCriteria in TrackingService go unreported.
            if (provider == LocationManager.GpsProvider)
            {
                _logger.LogMessage(Elnobex.Mobile.Logging.LogLevel.Debug, "GPS Provider Disabled.");
                _parms.OnStatusChanged();
            }
        }

        public void OnProviderEnabled(string provider)
        {
            if (provider == LocationManager.GpsProvider)
            {
                _logger.LogMessage(Elnobex.Mobile.Logging.LogLevel.Debug, "GPS Provider Enabled.");
                _parms.OnStatusChanged();
            }
        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
            // intentionally does nothing
        }
    }
}
