/*
 * Returns the current time as a UTC DateTimeOffset through the IDateTimeProvider interface.
 */
using System;

namespace Elnobex.Mobile.Core.Utils
{
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTimeOffset GetCurrentDateTimeOffsetUtc()
        {
            return DateTimeOffset.UtcNow;
        }
    }
}
