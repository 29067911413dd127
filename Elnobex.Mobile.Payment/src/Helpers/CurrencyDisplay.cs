using System.Globalization;

namespace Elnobex.Mobile.Payment.Helpers
{
    /// <summary>
    /// The currency sign shown beside an amount entry, matching CurrencyFormatter: the culture's
    /// own symbol when its region uses the currency, otherwise the ISO code in front.
    /// </summary>
    public static class CurrencyDisplay
    {
        public static string GetSymbol(string isoCurrencyCode, CultureInfo userCulture)
        {
            return IsCultureCurrency(isoCurrencyCode, userCulture) ? userCulture.NumberFormat.CurrencySymbol : isoCurrencyCode;
        }

        public static bool IsSymbolBeforeValue(string isoCurrencyCode, CultureInfo userCulture)
        {
            // Positive patterns 0 ("$n") and 2 ("$ n") put the symbol first.
            return !IsCultureCurrency(isoCurrencyCode, userCulture) || userCulture.NumberFormat.CurrencyPositivePattern % 2 == 0;
        }

        private static bool IsCultureCurrency(string isoCurrencyCode, CultureInfo userCulture)
        {
            return userCulture.IsNeutralCulture == false && new RegionInfo(userCulture.Name).ISOCurrencySymbol == isoCurrencyCode;
        }
    }
}
