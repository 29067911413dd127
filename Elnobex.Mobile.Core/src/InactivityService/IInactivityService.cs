/*
 * Inactivity timer that raises MaxInactivityPeriodElapsed; Start and Stop take flags for restoring
 * or clearing state, and SaveState saves it.
 */
using System;

namespace Elnobex.Mobile.Core.InactivityService
{
    public interface IInactivityService
    {
        event EventHandler MaxInactivityPeriodElapsed;
        void Start(TimeSpan maxInactivityPeriod, bool restoreState);
        void Stop(bool clearState);
        void SaveState();
    }
}
