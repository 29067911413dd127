/*
 * Formats dates, times and durations as display text. Dates use the current UI culture's short
 * date pattern and its time separator, with a fixed 24-hour HH and mm time, and a null input gives
 * null.
 */
using System;
using System.Globalization;

namespace Elnobex.SmartFlow.Helpers
{
    internal static class DateHelper
    {
        public static string DateAndTimeAsString(DateTime? dateTime)
        {
            DateTimeFormatInfo dateTimeFormatInfo = CultureInfo.CurrentUICulture.DateTimeFormat;

            return dateTime?.ToString(dateTimeFormatInfo.ShortDatePattern + " HH" + dateTimeFormatInfo.TimeSeparator + "mm");
        }

        public static string TimeAsString(DateTime? time)
        {
            DateTimeFormatInfo dateTimeFormatInfo = CultureInfo.CurrentUICulture.DateTimeFormat;

            return time?.ToString("HH" + dateTimeFormatInfo.TimeSeparator + "mm");
        }

        /// <summary>
        /// Only the Hours and Minutes components are printed, and each label is plural only above
        /// 1, so 2 hours 1 minute uses the lower-cased Hours and Minute strings.
        /// </summary>
        public static string DurationAsString(TimeSpan duration)
        {
            string hoursString = duration.Hours > 1 ? Strings.Hours.ToLower() : Strings.Hour.ToLower();
            string minutesString = duration.Minutes > 1 ? Strings.Minutes.ToLower() : Strings.Minute.ToLower();
            return $"{duration.Hours} {hoursString} {duration.Minutes} {minutesString}";
        }
    }
}
