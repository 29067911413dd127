/*
 * Stored entity holding the last user interaction time that InactivityService saves and restores.
 */
using System;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.Mobile.Core.InactivityService
{
    public class InactivityState : EntityBase<InactivityState>, IInactivityState
    {
        public DateTimeOffset LastInteractionUtc { get; set; }
    }
}
