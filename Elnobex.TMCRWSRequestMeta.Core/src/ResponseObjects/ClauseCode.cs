/*
 * Clause code definition sent in logon responses. It states the levels it may be used at (site,
 * consignment, consignment detail) and whether text or an image is required. It also carries its
 * sub-clauses, groups and flags.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    [DebuggerNonUserCode]
    public class ClauseCode
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public bool SiteLevel { get; set; }
        public bool ConsignmentLevel { get; set; }
        public bool ConsignmentDetailLevel { get; set; }
        public string WarningText { get; set; }
        public List<SubClause> SubClauses { get; set; }
        public Requirement TextRequired { get; set; }
        public string TextPrompt { get; set; }
        public Requirement ImageRequired { get; set; }
        public bool Overage { get; set; }
        public List<string> Groups { get; set; }
        /// <summary>
        /// Groups holds plain names, while ClauseGroups holds full group objects. Both are kept as
        /// received.
        /// </summary>
        public List<ClauseGroup> ClauseGroups { get; set; }
        public bool Clean { get; set; }
        public bool Revisitable { get; set; }
        public bool MakeVisibleToDriver { get; set; }
        /// <summary>
        /// Null when the response gives no default best-before offset.
        /// </summary>
        public short? DefaultBestBeforeDateOffsetInDays { get; set; }
    }
}
