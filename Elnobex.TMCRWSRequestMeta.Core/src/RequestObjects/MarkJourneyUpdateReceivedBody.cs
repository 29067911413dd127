/*
 * Carries one received timestamp, which holds DateTime.MinValue when unset.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class MarkJourneyUpdateReceivedBody
    {
        public DateTime ReceivedTime { get; set; }
    }
}
