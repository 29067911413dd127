/*
 * Abstracts reading the current local time, the local date and UTC time.
 */
using System;

namespace Elnobex.Mobile.Communication.Interfaces
{
    public interface IDateTimeProvider
    {
        DateTime Now();

        DateTime Today();

        DateTime UtcNow();
    }
}
