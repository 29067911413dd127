/*
 * Planned window of a consignment, with start and end each stored as a UTC time and an offset in
 * minutes.
 */
using System;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Window
    {
        public DateTime StartDateTimeInUtc { get; set; }
        public int StartDateTimeOffsetInMinutes { get; set; }

        public DateTime EndDateTimeInUtc { get; set; }
        public int EndDateTimeOffsetInMinutes { get; set; }
    }
}
