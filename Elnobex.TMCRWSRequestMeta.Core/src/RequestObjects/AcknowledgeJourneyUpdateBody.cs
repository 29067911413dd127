/*
 * Carries one acknowledgement timestamp; if unset it stays DateTime.MinValue, never null.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class AcknowledgeJourneyUpdateBody
    {
        public DateTime AcknowledgedTime { get; set; }
    }
}
