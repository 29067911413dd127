/*
 * Declares how a site visit's status maps to colours: a hex code for its SVG image and a
 * Xamarin.Forms background colour.
 */
using Elnobex.SmartFlow.Data.SmartFlow;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ISiteVisitColourHelper
    {
        string GetSvgImageColourHexCodeBasedOnStatus(ISmartflowApp app, SiteVisit siteVisit);
        Color GetBackgroundColourBasedOnStatus(ISmartflowApp app, SiteVisit siteVisit);
    }
}
