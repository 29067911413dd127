/*
 * Negates a bound bool in both binding directions, so a view flag can follow the opposite of a
 * property.
 */
using Xamarin.Forms;
using System;
using System.Globalization;

namespace Elnobex.Mobile.Payment.Converters
{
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
            // Any non-bool value, including null, yields false rather than true.
            return value is bool b && !b;
        }
    }
}
