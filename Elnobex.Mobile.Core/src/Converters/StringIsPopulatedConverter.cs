/*
 * Value converter that returns true only for a non-empty string; ConvertBack is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Converters
{
    /// <summary>
    /// Converts string value to bool value to indicate whether string was populated.
    /// </summary>
    public class StringIsPopulatedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Null casts to string and counts as empty; a non-string value makes the cast
                // throw and ends in false below.
                return !string.IsNullOrEmpty((string)value);
            }
            catch
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
