/*
 * Copies the clause groups and sub-clauses of a dynamically typed legacy clause record into a new
 * ClauseCode, one new object per source item, appended to the ClauseCode's existing lists.
 */
using System;
using System.Linq;
using Elnobex.SmartFlow.Data.Tmc;

namespace Elnobex.SmartFlow
{
    /// <summary>
    ///     All Migrated from REALM DB or other persistant data storage which we no longer use should reside here.
    /// </summary>
    public static partial class DataMigration
    {
        /// <summary>
        /// Members of realmClause are resolved at runtime through dynamic, so a missing
        /// ClauseGroups or field member fails only when this runs.
        /// </summary>
        private static void MigrateClauseGroupsToCouchbase(dynamic realmClause, ClauseCode newClauseCode)
        {
            foreach (var realmClauseGroup in realmClause.ClauseGroups)
            {
                var clauseGroup = new ClauseGroup
                {
                    Description = realmClauseGroup.Description,
                    Type = realmClauseGroup.Type,
                    Category = realmClauseGroup.Category
                };

                // This appends rather than replaces, so migrating the same clause twice duplicates
                // its groups.
                newClauseCode.ClauseGroups.Add(clauseGroup);
            }
        }

        /// <summary>
        /// Only Code and Description are carried over for each sub-clause, in source order.
        /// </summary>
        private static void MigrateSubClausesToCouchbase(dynamic realmClause, ClauseCode newClauseCode)
        {
            foreach (var realmSubClause in realmClause.SubClauses)
            {
                var subClause = new SubClause
                {
                    Code = realmSubClause.Code,
                    Description = realmSubClause.Description
                };

                newClauseCode.SubClauses.Add(subClause);
            }
        }
    }
}
