/*
 * Picks icon and background colours for a site visit from its status and, for outstanding visits,
 * from the kinds of consignment it holds. Non-outstanding icons and all backgrounds come from
 * named colour resources on the app, while outstanding icons use fixed hex codes.
 */
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Helpers
{
    public class SiteVisitColourHelper : ISiteVisitColourHelper
    {
        /// <summary>
        /// These hex strings are returned as they are, while the ResourceName constants below are
        /// keys looked up through ISmartflowApp.GetColourResource.
        /// </summary>
        private const string OutstandingDepotIconColor = "#444444";
        private const string OutstandingCollectionIconColor = "#F48500";
        private const string OutstandingDeliveryIconColor = "#CB42FF";
        private const string OutstandingMultipleIconColor = "#008754";
        private const string CompletedSiteVisitIconColorResourceName = "ColourWhite";
        private const string RefusedSiteVisitBackgroundColorResourceName = "ColourRed2";
        private const string CompletedSiteVisitBackgroundColorResourceName = "ColourGreen1";

        public string GetSvgImageColourHexCodeBasedOnStatus(ISmartflowApp app, SiteVisit siteVisit)
        {
            // Every status other than Outstanding, including Refused, gets the completed icon
            // colour, converted to a hex string.
            if (siteVisit.Status != SiteVisitStatus.Outstanding)
            {
                return app.GetColourResource(CompletedSiteVisitIconColorResourceName).ToHex();
            }

            return GetHexColourCodeForOutstandingStatus(siteVisit);
        }

        private string GetHexColourCodeForOutstandingStatus(SiteVisit siteVisit)
        {
            // A depot site or the first or last visit takes this colour before any consignment
            // type is considered.
            if (siteVisit.Site.IsDepot || siteVisit.IsFirstOrLastSiteVisit)
            {
                return OutstandingDepotIconColor;
            }

            // Consignment types "D" and "C" decide the colour; a visit with neither type, or with
            // no consignments at all, falls through to the collection colour.
            var isDelivery = siteVisit.Consignments.Exists(consignment => consignment.Type == "D");
            var isCollection = siteVisit.Consignments.Exists(consignment => consignment.Type == "C");

            if (isCollection && isDelivery)
            {
                return OutstandingMultipleIconColor;
            }
            else if (isDelivery)
            {
                return OutstandingDeliveryIconColor;
            }
            else
            {
                return OutstandingCollectionIconColor;
            }
        }

        public Color GetBackgroundColourBasedOnStatus(ISmartflowApp app, SiteVisit siteVisit)
        {
            // Refused, Complete and PreviouslyComplete get resource colours; every other status,
            // Outstanding included, gets a transparent background.
            switch (siteVisit.Status)
            {
                case SiteVisitStatus.Refused:
                    return app.GetColourResource(RefusedSiteVisitBackgroundColorResourceName);
                case SiteVisitStatus.Complete:
                case SiteVisitStatus.PreviouslyComplete:
                    return app.GetColourResource(CompletedSiteVisitBackgroundColorResourceName);
                default:
                    return Color.Transparent;
            }
        }
    }
}
