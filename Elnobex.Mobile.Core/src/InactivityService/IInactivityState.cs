/*
 * Holds LastInteractionUtc, a settable DateTimeOffset for the last interaction.
 */
using System;

namespace Elnobex.Mobile.Core.InactivityService
{
    public interface IInactivityState
    {
        DateTimeOffset LastInteractionUtc { get; set; }
    }
}
