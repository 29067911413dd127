/*
 * Filters clause codes through an extension method that keeps each code passing four checks in
 * turn: level, flags, group category and group type. A failed check skips the code, and the kept
 * codes stay in their original order. The rule for group type depends on the code's consignment
 * flags and on the requested level.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.SmartFlow.Data.Tmc;

namespace Elnobex.SmartFlow.Helpers
{
    public static class ClauseCodesFilter
    {
        private const string ClauseGroupTypeCollection = "COLLECT";
        private const string ClauseGroupTypeDelivery = "DELIVERY";

        public static IList<ClauseCode> Filter(this IList<ClauseCode> list, ClauseCodesFilterOptions options)
        {
            var filteredList = new List<ClauseCode>();

            // Null options return the input list itself, not a copy. An empty input returns a new
            // empty list, and any other case returns a new list.
            if (options == null) return list;
            if (list.Count == 0) return filteredList;

            foreach (var item in list)
            {
                if (!FilterByClauseLevel(item, options.ClauseCodeLevel)) continue;

                if (!FilterByClauseFlag(item.Overage, options.OverageFilterMethod,
                    item.Clean, options.CleanFilterMethod,
                    item.DefaultBestBeforeDateOffsetInDays.HasValue, options.DefaultBestBeforeFilterMethod)) continue;

                if (!FilterByClauseGroupCategory(item.ClauseGroups, options.ClauseGroupCategory)) continue;

                // With a non-Site level, a consignment or consignment-detail code may pass the
                // group type check even without groups. For example, a consignment-level code with
                // no groups passes when the type is "DELIVERY".
                var allowClauseWithoutGroup = options.ClauseCodeLevel != ClauseCodeLevel.Site && (item.ConsignmentLevel || item.ConsignmentDetailLevel);

                if (!FilterByClauseGroupType(item, options, allowClauseWithoutGroup)) continue;

                filteredList.Add(item);
            }

            return filteredList;
        }

        private static bool FilterByClauseFlag(bool overageFlag, ClauseCodeFilterMethod overageFilterMethod,
            bool cleanFLag, ClauseCodeFilterMethod cleanFilterMethod,
            bool hasValueFlag, ClauseCodeFilterMethod defaultBestBeforeFilterMethod)
        {
            // For each flag, Include needs it true, Exclude needs it false, and Any accepts both.
            // For example, Include on overage drops a code whose Overage is false.
            if ((overageFilterMethod == ClauseCodeFilterMethod.Include && !overageFlag) || (overageFilterMethod == ClauseCodeFilterMethod.Exclude && overageFlag)) return false;

            if ((cleanFilterMethod == ClauseCodeFilterMethod.Include && !cleanFLag) || (cleanFilterMethod == ClauseCodeFilterMethod.Exclude && cleanFLag)) return false;

            if ((defaultBestBeforeFilterMethod == ClauseCodeFilterMethod.Include && !hasValueFlag) || (defaultBestBeforeFilterMethod == ClauseCodeFilterMethod.Exclude && hasValueFlag)) return false;

            return true;
        }

        private static bool FilterByClauseLevel(ClauseCode item, ClauseCodeLevel clauseCodeLevel)
        {
            // Each of the three levels requires its matching flag on the code, and any other
            // level, such as Any, accepts every code.
            if (clauseCodeLevel == ClauseCodeLevel.Site && !item.SiteLevel || (clauseCodeLevel == ClauseCodeLevel.Consignment && !item.ConsignmentLevel || clauseCodeLevel == ClauseCodeLevel.ConsignmentDetail && !item.ConsignmentDetailLevel)) return false;

            return true;
        }

        private static bool FilterByClauseGroupCategory(IList<ClauseGroup> groups, string clauseGroupCategory)
        {
            // Passes when no category is asked for, when the code has no groups, or when any group
            // has a null category or one that is exactly equal.
            return clauseGroupCategory == null
                   || groups == null
                   || groups.Count == 0
                   || groups.Any(x => x.Category == null || (x.Category != null && x.Category.Equals(clauseGroupCategory)));
        }

        private static bool FilterByClauseGroupType(ClauseCode item, ClauseCodesFilterOptions options, bool allowClauseWithoutGroup)
        {
            // When neither type nor description is set, the check passes. A set description takes
            // precedence over type when matching groups. A code without groups passes only if
            // allowed and the type is "COLLECT" or "DELIVERY".
            if (options.ClauseGroupType == null && options.ClauseGroupDescription == null) return true;

            if (item.ClauseGroups != null && item.ClauseGroups.Count > 0)
                return item.ClauseGroups.Any(x => options.ClauseGroupDescription == null ? (options.ClauseGroupType != null && x.Type.Equals(options.ClauseGroupType)) : x.Description.Equals(options.ClauseGroupDescription));

            return allowClauseWithoutGroup && (options.ClauseGroupType != null && (options.ClauseGroupType.Equals(ClauseGroupTypeCollection) || options.ClauseGroupType.Equals(ClauseGroupTypeDelivery)));
        }
    }
}
