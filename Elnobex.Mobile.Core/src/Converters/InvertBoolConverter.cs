/*
 * Value converter that negates a bool, with one rule shared by both directions.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Converters
{
    /// <summary>
    /// A value converter that inverts the boolean value passed to it. 
    /// </summary>
    public class InvertBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return InvertBool(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return InvertBool(value);
        }

        private bool InvertBool(object value)
        {
            // Only an actual false becomes true; true, null and any non-bool value all yield
            // false.
            return value is bool && !(bool)value;
        }
    }
}
