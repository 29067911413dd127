/*
 * Value converter that returns true for a non-empty string, false for null-free empty text, and
 * true for anything that is not a string. ConvertBack is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Converters
{
    /// <summary>
    /// Converts string value to IsVisible bool value.
    /// </summary>
    public class StringIsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string isNullOrEmptyValue)
            {
                return !string.IsNullOrEmpty(isNullOrEmptyValue);
            }

            // Null is not a string, so null input also returns true here.
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
