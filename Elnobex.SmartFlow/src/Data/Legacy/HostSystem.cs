/*
 * Holds one host system's settings as Realm stores them: its identity, TMC base address,
 * connection records, and the task definition, vehicle profile, capability and clause code lists
 * with their version strings. Preserve keeps each mapped property from being stripped by the
 * linker.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace Elnobex.SmartFlow.Data.Legacy
{
    /// <summary>
    /// The host system as Realm stored it before it moved to Couchbase; kept only so the data
    /// migrations can read and update old databases.
    /// </summary>
    [Obsolete("Moved to Couchbase")]
    public class HostSystem : RealmObject
    {
        [Preserve]
        public string Id { get; set; }

        [Preserve]
        public string Name { get; set; }

        [Preserve]
        public bool IsActive { get; set; }

        [Preserve]
        public string WorkflowId { get; set; }

        [Preserve]
        public string TmcBaseUrl { get; set; }

        /// <summary>
        /// The older connection record, marked obsolete in favour of the service connection below.
        /// </summary>
        [Preserve]
        public Connection Connection { get; set; }

        /// <summary>
        /// Carries sign-on and replication settings as well as the API base address.
        /// </summary>
        [Preserve]
        public ServiceConnection ServiceConnection { get; set; }

        /// <summary>
        /// These getter-only lists start empty, so callers add entries to them rather than
        /// assigning a new list.
        /// </summary>
        [Preserve]
        public IList<RealmString2> Capabilities { get; } = new List<RealmString2>();

        [Preserve]
        public IList<SmartFlow.TaskDefinition> TaskDefinitions { get; } = new List<SmartFlow.TaskDefinition>();

        [Preserve]
        public string TaskDefinitionsVersion { get; set; }

        [Preserve]
        public IList<SmartFlow.VehicleProfile> VehicleProfiles { get; } = new List<SmartFlow.VehicleProfile>();

        [Preserve]
        public string VehicleProfilesVersion { get; set; }

        [Preserve]
        public string WorkflowVersion { get; set; }

        [Preserve]
        public string ConfigurationVersion { get; set; }

        [Preserve]
        public string CapabilitiesVersion { get; set; }

        [Preserve]
        public IList<SmartFlow.ClauseCode> ClauseCodes { get; } = new List<SmartFlow.ClauseCode>();

        [Preserve]
        public string ClauseCodeVersion { get; set; }
    }
}
