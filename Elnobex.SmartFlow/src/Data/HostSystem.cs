/*
 * Persistable host-system record, derived from EntityBase, that holds a workflow id, the
 * downloaded workflow version, several version strings and a capabilities list.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.SmartFlow.Data
{
    public class HostSystem : EntityBase<HostSystem>
    {
        public string TmcBaseUrl { get; set; }

        /// <summary>
        /// Name, WorkflowId, the version strings and Capabilities start empty rather than null.
        /// WorkflowVersion, ConfigurationVersion and TmcBaseUrl stay null.
        /// </summary>
        public HostSystem()
        {
            Name = string.Empty;
            WorkflowId = string.Empty;

            CapabilitiesVersion = string.Empty;
            VehicleProfilesVersion = string.Empty;
            TaskDefinitionsVersion = string.Empty;
            ClauseCodeVersion = string.Empty;
            CapabilitiesVersion = string.Empty;

            Capabilities = new List<string>();
        }

        public string Name { get; set; }
        public bool IsActive { get; set; }
        public string WorkflowId { get; set; }

        /// <summary>
        /// Saved by WorkflowDownloader after a successful download. While it is blank, the
        /// downloader downloads without asking the server whether a newer version exists.
        /// </summary>
        public string WorkflowVersion { get; set; }
        public string ConfigurationVersion { get; set; }
        public List<string> Capabilities { get; set; }
        public string CapabilitiesVersion { get; set; }
        public string VehicleProfilesVersion { get; set; }
        public string TaskDefinitionsVersion { get; set; }
        public string ClauseCodeVersion { get; set; }
    }
}
