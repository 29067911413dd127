using System;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Logging;
using Elnobex.SmartFlow.Communications.TmcService;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Newtonsoft.Json;
using Location = Elnobex.SmartFlow.Communications.TmcService.Data.Location;

namespace Elnobex.SmartFlow.Helpers
{
    public static class SiteVisitHelper
    {
        /// <summary>
        /// Records the arrival at the site visit and tells the back office. An arrival already
        /// recorded keeps its time. The arrival is queued in the background with the last known
        /// position, so the caller does not wait for it.
        /// </summary>
        public static void Arrive(SiteVisit siteVisit, Journey journey)
        {
            if (siteVisit.Ata == DateTime.MinValue)
            {
                siteVisit.Ata = DateTime.UtcNow;
            }

            var journeyId = journey.JourneyId.ToString();
            var journeyDropId = siteVisit.JourneyDropId.ToString();
            var ata = siteVisit.Ata;
            var tmcClient = IoC.ServiceLocator.Resolve<ITmcClient>();
            var deviceId = IoC.ServiceLocator.Resolve<IDeviceInfo>().DeviceId();
            var geolocationWrapper = IoC.ServiceLocator.Resolve<IGeolocationWrapper>();
            var logger = IoC.ServiceLocator.Resolve<ILogger>();

            Task.Run(async () =>
            {
                try
                {
                    var location = new Location();
                    var lastKnownLocation = await geolocationWrapper.GetLastKnownLocationAsync();
                    if (lastKnownLocation != null)
                    {
                        location.Latitude = lastKnownLocation.Latitude;
                        location.Longitude = lastKnownLocation.Longitude;
                    }

                    await tmcClient.SendSiteArrival(journeyId, journeyDropId, new JourneyDevice { Id = deviceId }, ata, DateTime.UtcNow, null, location);
                }
                catch (Exception e)
                {
                    logger.LogException(LogLevel.Error, e);
                }
            });
        }

        /// <summary>
        /// The drop at which the seals now on the trailer were put on: the last site visit departed
        /// before this one, or the first site visit when none has been departed yet.
        /// </summary>
        public static int GetJourneyDropIdForCapturedSeals(Journey journey, SiteVisit currentSiteVisit)
        {
            var lastDepartedSiteVisit = journey.GetLastDepartedSiteVisit;
            if (lastDepartedSiteVisit != null && lastDepartedSiteVisit.JourneyDropId != currentSiteVisit.JourneyDropId)
            {
                return lastDepartedSiteVisit.JourneyDropId;
            }

            return journey.SiteVisits.FirstOrDefault()?.JourneyDropId ?? currentSiteVisit.JourneyDropId;
        }

        /// <summary>
        /// True when the office's copy of the site visit differs from the one held in anything the
        /// office sends; the times and results recorded on the device are not compared.
        /// </summary>
        public static bool CheckIfSiteVisitHasNewChanges(SiteVisit currentSiteVisit, SiteVisit updatedSiteVisit)
        {
            return JsonConvert.SerializeObject(GetOfficeDetails(currentSiteVisit)) != JsonConvert.SerializeObject(GetOfficeDetails(updatedSiteVisit));
        }

        /// <summary>
        /// True when where or when the driver has to be changes: the site, its position or
        /// address, the planned times or the delivery window.
        /// </summary>
        public static bool HaveSiteVisitCriticalDetailsChanged(SiteVisit currentSiteVisit, SiteVisit updatedSiteVisit)
        {
            return JsonConvert.SerializeObject(GetCriticalDetails(currentSiteVisit)) != JsonConvert.SerializeObject(GetCriticalDetails(updatedSiteVisit));
        }

        private static object GetCriticalDetails(SiteVisit siteVisit)
        {
            return new
            {
                siteVisit.Site?.Id,
                siteVisit.Site?.Address1,
                siteVisit.Site?.Address2,
                siteVisit.Site?.City,
                siteVisit.Site?.PostCode,
                siteVisit.Site?.Latitude,
                siteVisit.Site?.Longitude,
                siteVisit.Pta,
                siteVisit.Ptd,
                siteVisit.TimeWindowStart,
                siteVisit.TimeWindowEnd
            };
        }

        private static object GetOfficeDetails(SiteVisit siteVisit)
        {
            return new
            {
                Critical = GetCriticalDetails(siteVisit),
                siteVisit.Site,
                siteVisit.CallSequence,
                siteVisit.Eta,
                siteVisit.Info1,
                siteVisit.Info2,
                siteVisit.Info3,
                siteVisit.Info4,
                siteVisit.Barcode,
                siteVisit.SignatureCapture,
                siteVisit.Notes,
                Consignments = siteVisit.Consignments?.Select(x => new { x.OrderRef, x.CustomerOrderRef, x.Type, Details = x.Details?.Select(d => new { d.DetailRef, d.CustomerDetailRef, d.PlannedQty }) }),
                siteVisit.OnSiteTaskOverrides
            };
        }
    }
}
