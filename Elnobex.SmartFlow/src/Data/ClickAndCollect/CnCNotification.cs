/*
 * A stored notification about a consignment, holding its organisation, destination, two text
 * lines, optional escalation and actioned times, and an escalated flag.
 */
using System;
using Elnobex.Mobile.Core.Data.Couchbase;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class CnCNotification : EntityBase<CnCNotification>
    {
        public string ConsignmentReference { get; set; }
        public string OrganisationId { get; set; }
        public string Destination { get; set; }
        public string TextLine1 { get; set; }
        public string TextLine2 { get; set; }
        /// <summary>
        /// Null means no escalation time has been recorded.
        /// </summary>
        public DateTimeOffset? EscalationDateTime { get; set; }
        public DateTimeOffset? ActionedDateTime { get; set; }
        public bool Escalated { get; set; }
    }
}
