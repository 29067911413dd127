/*
 * Value converter for a Grid column width: true gives a 1-star width, false gives an absolute
 * width of 0. It is one-way, since ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Converters
{
    /// <summary>
    /// Converts bool value to grid column width:
    /// True = 1*, False = 0.
    /// </summary>
    public class BoolToColumnWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ((bool)value) ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Absolute);
            }
            catch
            {
                // Null or non-bool input makes the cast throw, so the column falls back to a
                // visible star width.
                return new GridLength(1, GridUnitType.Star);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
