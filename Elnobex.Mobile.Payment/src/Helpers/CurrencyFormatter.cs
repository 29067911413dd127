/*
 * Uses the culture's currency format when the culture's region uses the given ISO currency;
 * otherwise it prefixes the code, so EUR under en-GB gives "EUR 1,234.50".
 */
using System.Globalization;

namespace Elnobex.Mobile.Payment.Helpers
{
    public class CurrencyFormatter : ICurrencyFormatter
    {
        public string FormatCurrency(decimal currencyAmount, string isoCurrencyCode, CultureInfo userCulture)
        {
            if (userCulture.IsNeutralCulture == false && new RegionInfo(userCulture.Name).ISOCurrencySymbol == isoCurrencyCode)
            {
                return currencyAmount.ToString("C", userCulture);
            }

            return $"{isoCurrencyCode} {currencyAmount.ToString("N2", userCulture)}";
        }
    }
}
