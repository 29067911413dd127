/*
 * Supplies the current time in UTC as a DateTimeOffset behind an interface, so callers don't read
 * the clock directly.
 */
using System;

namespace Elnobex.Mobile.Core.Utils
{
    public interface IDateTimeProvider
    {
        DateTimeOffset GetCurrentDateTimeOffsetUtc();
    }
}
