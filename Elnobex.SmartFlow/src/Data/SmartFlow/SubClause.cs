/*
 * Holds a sub-clause's code and description as a Realm object, copied from the matching response
 * object.
 */
using Realms;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class SubClause : RealmObject
    {
        [Preserve]
        public SubClause()
        {
        }

        public SubClause(TMCRWSRequestMeta.Core.ResponseObjects.SubClause subClause)
        {
            // A null response leaves both strings null and is not an error.
            if (subClause == null) return;

            Code = subClause.Code;
            Description = subClause.Description;
        }

        [Preserve]
        public string Code { get; set; }

        [Preserve]
        public string Description { get; set; }
    }
}
