using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Converters
{
    /// <summary>
    /// A value converter that compares the count for a passed list
    /// against zero and returns false if that count is zero and true 
    /// if it's greater than zero. 
    /// </summary>
    public class ListPopulatedToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only IList is counted. Null or a sequence that does not implement IList gives false.
            var list = value as IList;

            var populated = false;

            if (list != null)
            {
                populated = list.Count > 0;
            }

            return populated;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
