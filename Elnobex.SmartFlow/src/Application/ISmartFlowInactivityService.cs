/*
 * Inactivity monitor contract: start and stop take flags to restore or clear saved state, and an
 * event signals that the maximum inactivity period has expired.
 */
using System;
using Elnobex.Mobile.Workflow;

namespace Elnobex.SmartFlow.Application
{
    public interface ISmartFlowInactivityService
    {
        event EventHandler MaxInactivityPeriodExpired;

        bool IsInactivityServiceEnabled { get; }
        /// <summary>
        /// The timeout is given in whole minutes.
        /// </summary>
        int InactivityTimeoutValueInMinutes { get; }

        void StartInactivityService(bool restoreState);
        void StopInactivityService(bool clearState);

        void SaveState();
    }
}
