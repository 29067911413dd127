/*
 * Value converter from a page Orientation to a StackOrientation: Landscape gives Horizontal, any
 * other value gives Vertical. It is one-way; ConvertBack returns null.
 */
using System;
using System.Globalization;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Converters
{
    /// <summary>
    /// Converts Orientation to Stack Orientation
    /// </summary>
    public class StackLayoutOrientationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ((Orientation)value == Orientation.Landscape) 
                    ? StackOrientation.Horizontal : StackOrientation.Vertical;
            }
            catch
            {
                // Null or a value of another type fails the cast and falls back to Vertical.
                return StackOrientation.Vertical;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
