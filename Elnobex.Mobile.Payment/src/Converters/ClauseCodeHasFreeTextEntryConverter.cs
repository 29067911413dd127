/*
 * Converts a bound ClauseCode into a bool that says whether the clause accepts free text, for
 * Xamarin.Forms bindings; ConvertBack returns null.
 */
using System;
using System.Globalization;
using Elnobex.Mobile.Payment.Model;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.Converters
{
    public class ClauseCodeHasFreeTextEntryConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var clauseCode = value as ClauseCode;

            // Null or non-ClauseCode input makes both comparisons false, so the result is false
            // rather than an exception.
            return clauseCode?.TextRequired == FreeFormText.Required || clauseCode?.TextRequired == FreeFormText.Optional;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
