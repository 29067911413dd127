/*
 * Request body for a site's PodPoc submission. It bundles the device, arrival and departure times,
 * consignments, a signature, images and four timing clauses. Its Device is a
 * JourneyActivateDevice, which carries only an ID, unlike the JourneyDevice used by the arrival
 * and completion bodies.
 */
using System;
using System.Collections.Generic;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class PodPocForSiteBody
    {
        public JourneyActivateDevice Device { get; set; }

        /// <summary>
        /// Ata, Atd, DeviceAta and DeviceAtd are all non-nullable and hold DateTime.MinValue when
        /// unset.
        /// </summary>
        public DateTime Ata { get; set; }

        public DateTime Atd { get; set; }

        /// <summary>
        /// Reads 0 when unset.
        /// </summary>
        public int ActualCallSequence { get; set; }

        public Clause Clause { get; set; }

        public IList<PodPocConsignment> Consignments { get; set; }

        public string LoadingAuthorisationCode { get; set; }

        [JsonProperty("deviceATA")]
        public DateTime DeviceAta { get; set; }

        [JsonProperty("deviceATD")]
        public DateTime DeviceAtd { get; set; }

        /// <summary>
        /// Name of person signing as received.
        /// </summary>
        public string Signatory { get; set; }

        public string Signature { get; set; }

        public IList<string> Images { get; set; }

        /// <summary>
        /// A nullable int that is null when no gross weight is sent.
        /// </summary>
        public int? VehiclesGrossWeight { get; set; }

        /// <summary>
        /// Up to 4 fields for additional job related information
        /// </summary>
        public PodPocJourneySiteInfo JourneySiteInfo { get; set; }

        public string PdfEmailAddress { get; set; }

        /// <summary>
        /// Four separate Clause slots, each of which is null unless set.
        /// </summary>
        public Clause EarlyArrivalClause { get; set; }
        public Clause LateArrivalClause { get; set; }
        public Clause EarlyConsignmentClause { get; set; }
        public Clause LateConsignmentClause { get; set; }

        /// <summary>
        /// Nullable, so an omitted value stays distinct from false, unlike the plain bool flags
        /// below, which read false when unset.
        /// </summary>
        public bool? LocationChangeProposed { get; set; }

        public bool IsRevisit { get; set; }

        /// <summary>
        /// Reads false when unset.
        /// </summary>
        public bool ConsignmentImagesSentSeparately { get; set; }

        public int? SourceType { get; set; }
    }
}
