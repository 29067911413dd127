/*
 * Describes one clause code. It holds the code's text, the levels at which it applies, its
 * sub-clauses, whether text and an image are required, its group membership (both as plain strings
 * and as ClauseGroup objects) and its display and revisit flags.
 */
using System.Collections.Generic;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class ClauseCode
    {
        /// <summary>
        /// All three lists start empty, so a code built here has no null collections until a caller
        /// replaces them.
        /// </summary>
        public ClauseCode()
        {
            SubClauses = new List<SubClause>();
            Groups = new List<string>();
            ClauseGroups = new List<ClauseGroup>();
        }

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
        public List<ClauseGroup> ClauseGroups { get; set; }
        public bool Clean { get; set; }
        public bool Revisitable { get; set; }
        public bool MakeVisibleToDriver { get; set; }
        public short? DefaultBestBeforeDateOffsetInDays { get; set; }
    }
}
