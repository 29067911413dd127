/*
 * Turns a bound collection into true when it holds at least one item, so a view can react to
 * whether a list is empty; ConvertBack returns null.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.Converters
{
    public class ListPopulatedToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an IList, such as null or a plain IEnumerable, leaves the
            // result false.
            var list = value as IList;

            var result = false;

            if (list != null)
            {
                result = list.Count > 0;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

}
