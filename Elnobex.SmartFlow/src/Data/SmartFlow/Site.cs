/*
 * Copies a back office site into the app's own model field by field, turning its geofences into
 * the app's Geofence type.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    /// <summary>
    /// The app's copy of the site a site visit goes to.
    /// </summary>
    public class Site
    {
        public Site()
        {
        }

        public Site(TMCRWSRequestMeta.Core.ResponseObjects.Site site)
        {
            // A null source leaves every property at its default, so Geofences stays null here
            // rather than empty.
            if (site == null)
            {
                return;
            }

            Id = site.Id;
            Name = site.Name;
            Address1 = site.Address1;
            Address2 = site.Address2;
            City = site.City;
            County = site.County;
            PostCode = site.PostCode;
            Country = site.Country;
            Latitude = site.Latitude;
            Longitude = site.Longitude;
            // The back office contact list is shared by reference, not copied.
            Contacts = site.Contacts;
            Info1 = site.Info1;
            Info2 = site.Info2;
            Info3 = site.Info3;
            Info4 = site.Info4;
            IsDepot = site.IsDepot;
            // A missing geofence list becomes an empty one, so a mapped site's geofences can be
            // enumerated without a null check.
            Geofences = site.Geofences?.Select(x => new Geofence(x)).ToList() ?? new List<Geofence>();
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
        public decimal? Latitude { get; set; }
        public decimal? Longitude { get; set; }
        public List<TMCRWSRequestMeta.Core.ResponseObjects.Contact> Contacts { get; set; }
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Info3 { get; set; }
        public string Info4 { get; set; }
        public bool IsDepot { get; set; }
        public List<Geofence> Geofences { get; set; }

        /// <summary>
        /// JsonIgnore keeps this derived flag out of serialized output; a site with a latitude but
        /// no longitude gives false.
        /// </summary>
        [JsonIgnore]
        public bool HasLatLong => Latitude.HasValue && Longitude.HasValue;
    }
}
