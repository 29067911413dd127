/*
 * Holds a clause code as a Realm-persisted object built from the service response's ClauseCode.
 * The mapping constructor copies the scalar fields and wraps each nested sub-clause, group string
 * and clause group in its own Realm object. The two requirement values are persisted only as
 * strings, and their ignored enum properties parse or format that string on every access through
 * GetRequirement.
 */
using System;
using System.Collections.Generic;
using Elnobex.SmartFlow.Data.Tmc;
using Realms;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class ClauseCode : RealmObject
    {
        /// <summary>
        /// Realm uses the parameterless constructor to materialise stored objects, and the mapping
        /// constructor chains to it.
        /// </summary>
        [Preserve]
        public ClauseCode()
        {
        }

        public ClauseCode(TMCRWSRequestMeta.Core.ResponseObjects.ClauseCode clauseCode) : this()
        {
            // A null response leaves every property at its default and every list empty.
            if (clauseCode == null)
            {
                return;
            }

            Code = clauseCode.Code;
            Description = clauseCode.Description;
            SiteLevel = clauseCode.SiteLevel;
            ConsignmentLevel = clauseCode.ConsignmentLevel;
            ConsignmentDetailLevel = clauseCode.ConsignmentDetailLevel;
            WarningText = clauseCode.WarningText;
            if (clauseCode.SubClauses != null)
            {
                foreach (var subClause in clauseCode.SubClauses)
                {
                    SubClauses.Add(new SubClause(subClause));
                }
            }

            // The response value crosses over by its name, so only a case-sensitive match to a
            // Requirement member name, or a numeric string, keeps its value; anything else becomes
            // the enum's default.
            TextRequired = GetRequirement(clauseCode.TextRequired.ToString());
            TextPrompt = clauseCode.TextPrompt;
            ImageRequired = GetRequirement(clauseCode.ImageRequired.ToString());
            Overage = clauseCode.Overage;
            if (clauseCode.Groups != null)
            {
                foreach (var group in clauseCode.Groups)
                {
                    // Each plain group string is wrapped in a RealmString2 so it can be held in a
                    // persisted list.
                    Groups.Add(new RealmString2 { Value = group });
                }
            }

            if (clauseCode.ClauseGroups != null)
            {
                foreach (var clauseGroup in clauseCode.ClauseGroups)
                {
                    ClauseGroups.Add(new ClauseGroup(clauseGroup));
                }
            }

            Clean = clauseCode.Clean;
            Revisitable = clauseCode.Revisitable;
            MakeVisibleToDriver = clauseCode.MakeVisibleToDriver;
            DefaultBestBeforeDateOffsetInDays = clauseCode.DefaultBestBeforeDateOffsetInDays;
        }

        [Preserve]
        public string Code { get; set; }

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public bool SiteLevel { get; set; }

        [Preserve]
        public bool ConsignmentLevel { get; set; }

        [Preserve]
        public bool ConsignmentDetailLevel { get; set; }

        [Preserve]
        public string WarningText { get; set; }

        /// <summary>
        /// The collections are get-only and start empty, so callers fill them with Add, as the
        /// constructor does, instead of assigning a new list.
        /// </summary>
        [Preserve]
        public IList<SubClause> SubClauses { get; } = new List<SubClause>();

        /// <summary>
        /// Not persisted: reads parse TextRequiredAsString, and writes store the enum's name, so
        /// the string is the only stored state.
        /// </summary>
        [Ignored]
        public Requirement TextRequired
        {
            get => GetRequirement(TextRequiredAsString);
            set => TextRequiredAsString = value.ToString();
        }

        /// <summary>
        /// The setter is private, so code outside the class changes this value only through
        /// TextRequired.
        /// </summary>
        [Preserve]
        public string TextRequiredAsString { get; private set; }

        [Preserve]
        public string TextPrompt { get; set; }

        [Ignored]
        public Requirement ImageRequired
        {
            get => GetRequirement(ImageRequiredAsString);
            set => ImageRequiredAsString = value.ToString();
        }

        [Preserve]
        public string ImageRequiredAsString { get; private set; }

        [Preserve]
        public bool Overage { get; set; }

        [Preserve]
        public IList<RealmString2> Groups { get; } = new List<RealmString2>();

        [Preserve]
        public IList<ClauseGroup> ClauseGroups { get; } = new List<ClauseGroup>();

        [Preserve]
        public bool Clean { get; set; }

        [Preserve]
        public bool Revisitable { get; set; }

        [Preserve]
        public bool MakeVisibleToDriver { get; set; }

        [Preserve]
        public short? DefaultBestBeforeDateOffsetInDays { get; set; }

        /// <summary>
        /// Parses case-sensitively and never throws. A null, empty or unknown name makes TryParse
        /// fail and leave requirement at its default. For example, an unrecognised name returns the
        /// same value as a zero-valued Requirement.
        /// </summary>
        private Requirement GetRequirement(string stringValue)
        {
            Enum.TryParse(stringValue, false, out Requirement requirement);

            return requirement;
        }
    }
}
