/*
 * Runs onTimeoutElapsed after delay unless Cancel is called first.
 */
using System;

namespace Elnobex.Mobile.Core.InactivityService
{
    public interface ITimeout
    {
        void Start(TimeSpan delay, Action onTimeoutElapsed);
        void Cancel();
    }
}
