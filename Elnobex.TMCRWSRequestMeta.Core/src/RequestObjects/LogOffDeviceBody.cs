/*
 * Log-off request with a timestamp and a driver card ID string that may be null.
 */
using System;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class LogOffDeviceBody
    {
        public DateTime DateTime { get; set; }
        public string NewDriverCardId { get; set; }
    }
}
