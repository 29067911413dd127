/*
 * Wraps the system clock behind IDateTimeProvider, returning the local date at midnight, the local
 * time and the UTC time; the consignment factory reads Today() from it.
 */
using System;
using Elnobex.Mobile.Communication.Interfaces;

namespace Elnobex.Mobile.Communication.Helpers
{
    public class DateTimeProvider : IDateTimeProvider
    {
        public DateTime Today()
        {
            return DateTime.Today;
        }

        public DateTime Now()
        {
            return DateTime.Now;
        }

        public DateTime UtcNow()
        {
            return DateTime.UtcNow;
        }
    }
}
