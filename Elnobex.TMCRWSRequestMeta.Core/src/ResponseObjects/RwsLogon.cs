/*
 * Result of an RWS logon. It holds an auth token, versioned reference data (configuration,
 * capabilities, vehicle profiles, task definitions and clause codes), the planned vehicle, the
 * tractor and the driver.
 */
using Elnobex.TMCRWSRequestMeta.Core.ResponseObjects;
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    // ReSharper disable once InconsistentNaming
    public class RwsLogon
    {
        public string AuthToken { get; set; }
        public List<ResponseObjects.Property> Configuration { get; set; }
        /// <summary>
        /// Each reference list comes with its own version string.
        /// </summary>
        public string ConfigVersion { get; set; }
        public List<string> Capabilities { get; set; }
        public string CapabilitiesVersion { get; set; }
        public List<ResponseObjects.VehicleProfile> VehicleProfiles { get; set; }
        public string VehicleProfilesVersion { get; set; }
        public List<ResponseObjects.TaskDefinition> TaskDefinitions { get; set; }
        public string TaskDefinitionsVersion { get; set; }
        public List<ClauseCode> ClauseCodes { get; set; }
        public string ClauseCodeVersion { get; set; }
        /// <summary>
        /// PlannedVehicle and Tractor share the Resource type and may each be null when not sent.
        /// </summary>
        public ResponseObjects.Resource PlannedVehicle { get; set; }
        public ResponseObjects.Resource Tractor { get; set; }
        public ResponseObjects.DriverLogon Driver { get; set; }
    }
}
