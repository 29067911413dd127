/*
 * Holds a clause group's description, type and category as a Realm object, copied from the
 * matching response object.
 */
using Realms;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class ClauseGroup : RealmObject
    {
        [Preserve]
        public ClauseGroup()
        {
        }

        public ClauseGroup(TMCRWSRequestMeta.Core.ResponseObjects.ClauseGroup clauseGroup)
        {
            // A null response leaves all three strings null.
            if (clauseGroup == null) return;

            Description = clauseGroup.Description;
            Type = clauseGroup.Type;
            Category = clauseGroup.Category;
        }

        [Preserve]
        public string Description { get; set; }

        [Preserve]
        public string Type { get; set; }

        [Preserve]
        public string Category { get; set; }
    }
}
