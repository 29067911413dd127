/*
 * Site visited on a journey, with its address, coordinates, contacts, free-text info fields, a
 * depot flag and geofences.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class Site
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        /// <summary>
        /// Coordinates are nullable decimals, so they stay null when the site has no position.
        /// </summary>
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public List<Contact> Contacts { get; set; }
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Info3 { get; set; }
        public string Info4 { get; set; }
        /// <summary>
        /// IsDepot is false when the response omits it.
        /// </summary>
        public bool IsDepot { get; set; }
        /// <summary>
        /// A site can have several geofences, each made of a shape, a radius and points.
        /// </summary>
        public List<Geofence> Geofences { get; set; }
    }
}
