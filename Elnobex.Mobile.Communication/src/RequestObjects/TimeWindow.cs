/*
 * Start and end of a step, each a DateTimeOffset, for request bodies.
 */
using System;

namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class TimeWindow
    {
        public DateTimeOffset Start { get; set; }
        public DateTimeOffset End { get; set; }
    }
}
