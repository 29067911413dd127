/*
 * Names the device and the event time for setting a site as next.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class SetAsNextSiteBody
    {
        public JourneyDevice Device { get; set; }
        public DateTime EventTime { get; set; }
    }
}
