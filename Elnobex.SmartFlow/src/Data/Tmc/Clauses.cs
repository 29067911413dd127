/*
 * Persistable collection of clause codes, stored as one entity per system id.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.SmartFlow.Data.Tmc
{
    public class Clauses : EntityBase<Clauses>
    {
        public Clauses()
        {
            Codes = new List<ClauseCode>();
        }

        /// <summary>
        /// Uses the system id as Id and also, through the inherited KeyForId, to derive the storage
        /// key.
        /// </summary>
        public Clauses(string activeSystemId) : this()
        {
            Id = activeSystemId;
            Key = KeyForId(activeSystemId);
        }

        public List<ClauseCode> Codes { get; set; }
    }
}
