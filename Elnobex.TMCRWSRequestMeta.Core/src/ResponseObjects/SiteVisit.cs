/*
 * One stop on a journey. It holds the drop id, call sequence, site and consignments, planned,
 * estimated and window times, notes, signature setting and on-site task overrides.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class SiteVisit
    {
        public int JourneyDropId { get; set; }
        /// <summary>
        /// Pta, Ptd and Eta are nullable, so missing times stay null.
        /// </summary>
        public DateTime? Pta { get; set; }
        public DateTime? Ptd { get; set; }
        /// <summary>
        /// CallSequence is a plain int and reads as 0 when absent.
        /// </summary>
        public int CallSequence { get; set; }
        public Site Site { get; set; }
        public List<Consignment> Consignments { get; set; }
        public DateTime? TimeWindowStart { get; set; }
        public DateTime? TimeWindowEnd { get; set; }
        public string Info1 { get; set; }
        public string Info2 { get; set; }
        public string Info3 { get; set; }
        public string Info4 { get; set; }
        public string Barcode { get; set; }
        /// <summary>
        /// Nullable enum, so it stays null when no update type is sent.
        /// </summary>
        public SiteVisitUpdateType? UpdateType { get; set; }
        public List<string> Notes { get; set; }
        public SignatureCapture? SignatureCapture { get; set; }
        public DateTime? Eta { get; set; }
        public List<TaskOverride> OnSiteTaskOverrides { get; set; }
    }
}
