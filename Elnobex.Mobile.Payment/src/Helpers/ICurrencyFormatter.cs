/*
 * Formats a decimal amount with an ISO currency code for a culture.
 */
using System.Globalization;

namespace Elnobex.Mobile.Payment.Helpers
{
    public interface ICurrencyFormatter
    {
        string FormatCurrency(decimal currencyAmount, string isoCurrencyCode, CultureInfo userCulture);
    }
}
