/*
 * Request body for completing a journey. It holds Ata/Atd and the device-stamped
 * DeviceAta/DeviceAtd, the call sequence, site visit and vehicle readings, and a list of debrief
 * clause items.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class CompleteJourneyBody
    {
        public JourneyDevice Device { get; set; }
        /// <summary>
        /// Ata, Atd and both device times are non-nullable, so any that are left unset hold
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Ata { get; set; }
        public DateTime Atd { get; set; }
        public int ActualCallSequence { get; set; }
        public CompleteJourneySiteVisit SiteVisit { get; set; }
        public CompleteJourneyVehicle Vehicle { get; set; }

        [JsonProperty("deviceATA")]
        public DateTime DeviceAta { get; set; }

        [JsonProperty("deviceATD")]
        public DateTime DeviceAtd { get; set; }

        /// <summary>
        /// Null when the JSON omits it, so readers should not assume an empty list.
        /// </summary>
        public IList<DebriefClauseItem> DebriefClauseItems { get; set; }
    }
}
