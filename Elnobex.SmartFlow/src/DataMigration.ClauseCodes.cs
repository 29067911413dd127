/*
 * Converts one Realm clause record, read through dynamic member access, into a Couchbase Lite
 * ClauseCode by copying scalar fields directly, converting the group strings with a list helper,
 * then passing the new object to two helpers for sub-clauses and clause groups.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.SmartFlow.Data.Tmc;
using Realms;
using Type = System.Type;

namespace Elnobex.SmartFlow
{
    /// <summary>
    /// Data migration Class
    /// Migrates the Realm data to CouchBaseLite.
    /// </summary>
    public static partial class DataMigration
    {
        #region CLauses & Codes

        /// <summary>
        /// Because the parameter is dynamic, each member read is bound at run time, so a missing
        /// member or an incompatible value type fails with a binder exception rather than a compile
        /// error.
        /// </summary>
        private static ClauseCode MigrateClauseToCouchbase(dynamic realmClause)
        {
            ClauseCode cbl = new ClauseCode
            {
                Code = realmClause.Code,
                Description = realmClause.Description,
                SiteLevel = realmClause.SiteLevel,
                ConsignmentLevel = realmClause.ConsignmentLevel,
                ConsignmentDetailLevel = realmClause.ConsignmentDetailLevel,
                WarningText = realmClause.WarningText,
                SubClauses = new List<SubClause>(),
                TextRequired = realmClause.TextRequired,
                TextPrompt = realmClause.TextPrompt,
                ImageRequired = realmClause.ImageRequired,
                Overage = realmClause.Overage,
                Groups = MigrateRealmString2ListToStringList(realmClause.Groups),
                ClauseGroups = new List<ClauseGroup>(),
                Clean = realmClause.Clean,
                Revisitable = realmClause.Revisitable,
                MakeVisibleToDriver = realmClause.MakeVisibleToDriver,
                DefaultBestBeforeDateOffsetInDays = realmClause.DefaultBestBeforeDateOffsetInDays,
            };
            // Both lists are created empty above, so these helpers receive an object whose list
            // properties are not null.
            MigrateSubClausesToCouchbase(realmClause, cbl);
            MigrateClauseGroupsToCouchbase(realmClause, cbl);

            return cbl;
        }

        #endregion
    }
}
