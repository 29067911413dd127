/*
 * Builds a local resource from the service's response resource. It copies identity, type, flags,
 * registration and phone number, maps any vehicle profile through the TMC data mapper, and takes
 * trailer seals only for trailers. Two computed flags, left out of JSON, report whether any seal
 * is set and whether the profile marks secure doors.
 */
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Data.Mappers;
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class Resource
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public bool IsTrailer { get; set; }
        public bool HasTrackingUnit { get; set; }
        public Tmc.VehicleProfile Profile { get; set; }
        public string Registration { get; set; }
        public string PhoneNumber { get; set; }

        public string TrailerSeal1 { get; set; }
        public string TrailerSeal2 { get; set; }
        public string TrailerSeal3 { get; set; }
        
        public Resource() { }

        public Resource(Elnobex.TMCRWSRequestMeta.Core.ResponseObjects.Resource resource)
        {
            // A null response leaves every property at its default instead of throwing.
            if (resource == null)
            {
                return;
            }

            Id = resource.Id;
            Type = resource.Type;
            IsTrailer = resource.IsTrailer;
            HasTrackingUnit = resource.HasTrackingUnit;

            // Without a response profile, Profile stays null, which HasSecureDoors reads as false.
            if (resource.Profile != null)
            {
                var tmcDataMapper = new TmcDataMapper();
                Profile = tmcDataMapper.Map(resource.Profile);
            }

            Registration = resource.Registration;
            PhoneNumber = resource.PhoneNumber;

            // For non-trailers, or when the seals object is missing, all three seal fields stay
            // null.
            if (!resource.IsTrailer || resource.TrailerSeals == null)
            {
                return;
            }
            
            TrailerSeal1 = resource.TrailerSeals.TrailerSeal1;
            TrailerSeal2 = resource.TrailerSeals.TrailerSeal2;
            TrailerSeal3 = resource.TrailerSeals.TrailerSeal3;
        }

        /// <summary>
        /// True only for a trailer with at least one seal that is not blank; a seal made only of
        /// spaces counts as empty.
        /// </summary>
        [JsonIgnore]
        public bool HasTrailerSeals => 
            IsTrailer && (!string.IsNullOrWhiteSpace(TrailerSeal1) 
                        || !string.IsNullOrWhiteSpace(TrailerSeal2)
                        || !string.IsNullOrWhiteSpace(TrailerSeal3));

        [JsonIgnore]
        public bool HasSecureDoors => Profile?.IsSecureDoors ?? false;
    }
}
