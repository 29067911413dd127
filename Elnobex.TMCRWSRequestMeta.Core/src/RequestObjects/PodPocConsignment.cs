/*
 * One consignment inside PodPocForSiteBody. It holds order references, a clause, detail lines,
 * weighbridge readings, images, a signature and the origin and destination site IDs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class PodPocConsignment
    {
        public string OrderRef { get; set; }
        public string Type { get; set; }
        public Clause Clause { get; set; }
        public IList<PodPocDetail> Details { get; set; }
        /// <summary>
        /// The property is named Weightbridge, while its type is spelled WeighBridge.
        /// </summary>
        public WeighBridge Weightbridge { get; set; }
        public IList<string> Images { get; set; }
        public string Signatory { get; set; }
        /// <summary>
        /// Signature here is a plain string, not the Signature class that TaskResult uses.
        /// </summary>
        public string Signature { get; set; }
        public bool IsAdhoc { get; set; }
        public string CustomerOrderRef { get; set; }
        public string DocumentId { get; set; }

        [JsonProperty("originSiteID")]
        public string OriginSiteId { get; set; }

        /// <summary>
        /// The C# name is spelled FinalDesinationSiteId while the JSON key is
        /// finalDestinationSiteID, so code must use the C# spelling.
        /// </summary>
        [JsonProperty("finalDestinationSiteID")]
        public string FinalDesinationSiteId { get; set; }

        public string ContractId { get; set; }

        /// <summary>
        /// Null when no end time is given.
        /// </summary>
        public System.DateTime? EndTime { get; set; }

        /// <summary>
        /// Separate from Images, which holds plain strings; these entries also carry a nullable
        /// blob ID.
        /// </summary>
        public IList<PodPocClauseImage> ConsignmentDetailClauseImages { get; set; }
    }
}
