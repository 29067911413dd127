/*
 * Exposes the system clock's current UTC time through IDateTimeProvider.
 */
using System;

namespace Elnobex.Mobile.Payment.Helpers
{
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}
