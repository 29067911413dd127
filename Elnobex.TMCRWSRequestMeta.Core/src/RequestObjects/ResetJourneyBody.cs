/*
 * Reset request with the device, a timestamp and two flags. Both flags read false unless set.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class ResetJourneyBody
    {
        public JourneyDevice Device { get; set; }
        public DateTime DateTime { get; set; } 
        public bool JustLogOff { get; set; }
        public bool JourneyPreviouslyPaused { get; set; }
    }
}
