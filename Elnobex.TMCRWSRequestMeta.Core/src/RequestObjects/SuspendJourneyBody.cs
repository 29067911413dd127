/*
 * Suspend request with the device, the device time, an optional new driver card, an optional pause
 * flag and position, and a RemoveDeviceResourceOnly flag.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class SuspendJourneyBody
    {
        public JourneyActivateDevice Device { get; set; } 
        public DateTime DeviceTime { get; set; }
        public string NewDriverCardId { get; set; }
        /// <summary>
        /// Nullable, unlike RemoveDeviceResourceOnly, which reads false when unset.
        /// </summary>
        public bool? PauseJourney { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public bool RemoveDeviceResourceOnly { get; set; }
    }
}
