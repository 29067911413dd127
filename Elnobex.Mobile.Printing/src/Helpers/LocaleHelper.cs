/*
 * Resolves cultures for localized text. It reads a named resource string for a given culture, and
 * it sets a shared receipt culture from a language code, checking a few custom codes before asking
 * the platform.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;

namespace Elnobex.Mobile.Printing.Helpers
{
    public static class LocaleHelper
    {
        /// <summary>
        /// These codes are checked before the platform lookup, so "en" gives en-GB and "pt" gives
        /// pt-PT rather than whatever specific culture the platform would choose.
        /// </summary>
        private static readonly Dictionary<string, CultureInfo> _customLanguageCodeCultures = new Dictionary<string, CultureInfo>
        {
            { "bsb", CultureInfo.CreateSpecificCulture("bs-cyrl-ba") },
            { "srm", CultureInfo.CreateSpecificCulture("sr-cyrl-me") },
            { "srr", CultureInfo.CreateSpecificCulture("sr-cyrl-rs") },
            { "en", CultureInfo.CreateSpecificCulture("en-GB") },
            { "pt", CultureInfo.CreateSpecificCulture("pt-PT") }
        };

        public static CultureInfo DefaultUICultureInfo { get; set; }

        public static CultureInfo ReceiptCultureInfo { get; set; }

        public static string GetResourceString(string cultureName, string resourceName, Type resourceSource)
        {
            if (string.IsNullOrWhiteSpace(resourceName))
            {
                throw new ArgumentException($"{nameof(resourceName)} not provided.", nameof(resourceName));
            }

            if (string.IsNullOrWhiteSpace(cultureName))
            {
                throw new ArgumentException($"{nameof(cultureName)} not provided.", nameof(cultureName));
            }

            // Underscore-style names such as "pt_PT" become "pt-PT" before parsing, and an unknown
            // name throws CultureNotFoundException.
            var cultureInfo = new CultureInfo(cultureName.Replace("_", "-"));

            var resourceManager = new ResourceManager(resourceSource);
            return resourceManager.GetString(resourceName, cultureInfo);
        }

        public static void TrySetReceiptCultureInfo(string receiptLanguageCode)
        {
            try
            {
                ReceiptCultureInfo = _customLanguageCodeCultures.TryGetValue(receiptLanguageCode, out var cultureInfo)
                                         ? cultureInfo
                                         : CultureInfo.CreateSpecificCulture(receiptLanguageCode);
            }
            catch (CultureNotFoundException)
            {
                // A code that the platform cannot resolve falls back to the thread default UI
                // culture, which is null unless it has been set.
                ReceiptCultureInfo = CultureInfo.DefaultThreadCurrentUICulture;
            }
        }
    }
}
