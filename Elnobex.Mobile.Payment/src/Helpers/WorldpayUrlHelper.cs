/*
 * Adds the app's result redirect addresses and a language code to a Worldpay payment URL, and
 * later classifies a visited URL as one of those results. AppendPaymentUrlParams sends the five
 * redirect constants to Worldpay. GetWorldpayResultUrlType matches visited URLs against the same
 * constants, so the two methods stay consistent only while both use these addresses.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace Elnobex.Mobile.Payment.Helpers
{
    public enum WorldpayResultUrlType
    {
        None,
        /// <summary>
        /// NotResult is an alias of None, and both are returned for any URL that matches no
        /// redirect address.
        /// </summary>
        NotResult = None,
        Success,
        Cancelled,
        Failed,
        Pending,
        Error
    }

    public class WorldpayUrlHelper : IWorldpayUrlHelper
    {
        /// <summary>
        /// Each address is both sent to Worldpay as a redirect target and matched on return, so
        /// changing one changes both sides.
        /// </summary>
        private const string SuccessUrl = "https://mobilepaymentsapp/success";
        private const string PendingUrl = "https://mobilepaymentsapp/pending";
        private const string FailureUrl = "https://mobilepaymentsapp/failure";
        private const string CancelUrl  = "https://mobilepaymentsapp/cancel";
        private const string ErrorUrl   = "https://mobilepaymentsapp/error";

        // https://developer.worldpay.com/docs/wpg/jsoninbound#optional.language
        private readonly string[] WorldpayLanguageCodesRequiringFullCultureCode = new[] { "es_CO", "pt_BR", "zh_TW" };

        /// <summary>
        /// Matching is by case-insensitive prefix, so a redirect that carries query parameters
        /// still matches; a null url throws.
        /// </summary>
        public WorldpayResultUrlType GetWorldpayResultUrlType(string url)
        {
            var urlType = WorldpayResultUrlType.None;

            if (url.StartsWith(SuccessUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                urlType = WorldpayResultUrlType.Success;
            }
            else if (url.StartsWith(CancelUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                urlType = WorldpayResultUrlType.Cancelled;
            }
            else if (url.StartsWith(ErrorUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                urlType = WorldpayResultUrlType.Error;
            }
            else if (url.StartsWith(FailureUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                urlType = WorldpayResultUrlType.Failed;
            }
            else if (url.StartsWith(PendingUrl, StringComparison.InvariantCultureIgnoreCase))
            {
                urlType = WorldpayResultUrlType.Pending;
            }

            return urlType;
        }

        public string AppendPaymentUrlParams(string paymentUrl)
        {
            var sb = new StringBuilder(paymentUrl);

            // Check if it already has URL params 
            sb.Append(paymentUrl.Contains("?") ? "&successURL=" + HttpUtility.UrlEncode(SuccessUrl) : "?successURL=" +  HttpUtility.UrlEncode(SuccessUrl));
            // These parameters always use "&" because the success parameter has already opened or
            // extended the query string.
            sb.Append("&cancelURL=" + HttpUtility.UrlEncode(CancelUrl));
            sb.Append("&failureURL=" + HttpUtility.UrlEncode(FailureUrl));
            sb.Append("&pendingURL=" + HttpUtility.UrlEncode(PendingUrl));
            sb.Append("&errorURL=" + HttpUtility.UrlEncode(ErrorUrl));

            // Normally only the two-letter language is sent, such as "fr" for fr-FR. Cultures
            // named in the array send the full name with an underscore, so pt-BR becomes "pt_BR".
            var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var fullCultureCode = CultureInfo.CurrentUICulture.Name.Replace("-", "_");
            if (WorldpayLanguageCodesRequiringFullCultureCode.Contains(fullCultureCode))
            {
                language = fullCultureCode;
            }
            sb.Append("&language=" + language);
            
            return sb.ToString();
        }
    }
}
