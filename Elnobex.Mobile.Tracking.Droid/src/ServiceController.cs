/*
 * Starts and stops the location tracking service through intents. The start path stores the
 * parameters in a static property that the service reads when the intent arrives. The stop path
 * sends a flag extra that the service checks.
 */
using System;
using Android.Content;
using Android.OS;
using Elnobex.Mobile.Tracking.Models;

namespace Elnobex.Mobile.Tracking.Droid
{
    public class ServiceController
    {
        private readonly Context _context;

        public ServiceController(Context context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public void StartService(PlatformTrackingParms parms)
        {
            TrackingService.TrackingParms = parms;
            var intent = new Intent(_context, typeof(TrackingService));
            SendIntent(intent);
        }

        public void StopService()
        {
            var intent = new Intent(_context, typeof(TrackingService));
            intent.PutExtra(TrackingService.StopKey, true);
            SendIntent(intent);
        }

        private void SendIntent(Intent intent)
        {
            // From Android O, StartForegroundService requires the service to call StartForeground
            // soon after it starts, and TrackingService.OnCreate does that.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                _context.StartForegroundService(intent);
                return;
            }
            _context.StartService(intent);
        }
    }
}
