/*
 * Pairs an integer ID, given the JSON key ID, with a Clause.
 */
using Newtonsoft.Json;

namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class DebriefClauseItem
    {
        [JsonProperty("ID")]
        public int Id { get; set; }
        public Clause Clause { get; set; }
    }
}
