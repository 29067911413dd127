using System;

namespace Elnobex.Mobile.Payment.Helpers
{
    /// <summary>
    /// Provides access to the current date and time.
    /// </summary>
    public interface IDateTimeProvider
    {
        /// <summary>
        /// Abstracts the clock so time-dependent logic can be tested with a fixed value.
        /// </summary>
        DateTime UtcNow { get; }
    }
}
