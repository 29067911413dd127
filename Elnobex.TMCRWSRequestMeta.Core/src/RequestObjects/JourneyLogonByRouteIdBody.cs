/*
 * Logon request keyed by a route ID string, with device, driver and tractor objects. Here the
 * trailer is a plain string, not an object.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class JourneyLogonByRouteIdBody
    {
        public JourneyDevice Device { get; set; }
        public Driver Driver { get; set; }
        public Tractor Tractor { get; set; }
        public string RouteId { get; set; }
        public string Trailer { get; set; }
        public DateTime? LogonTime { get; set; }
    }
}
