/*
 * Pairs one contract id with a list of clause codes, as carried in Journey.ContractsClauseCodes.
 */
using System.Collections.Generic;

namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public class ContractClauseCodes
    {
        public string ContractId { get; set; }
        public List<string> ClauseCodes { get; set; }
    }
}
