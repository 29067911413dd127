/*
 * Vehicle or trailer resource on a journey or at logon, with its profile, registration, phone
 * number and any trailer seals.
 */
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class Resource
    {
        public string Id { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// The booleans default to false when the response omits them.
        /// </summary>
        public bool IsTrailer { get; set; }
        public bool HasTrackingUnit { get; set; }
        public VehicleProfile Profile { get; set; }
        public string Registration { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Null when no seals are sent for the resource.
        /// </summary>
        public TrailerSeals TrailerSeals { get; set; }
    }
}
