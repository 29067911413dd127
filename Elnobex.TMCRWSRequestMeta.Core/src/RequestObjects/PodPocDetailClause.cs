/*
 * A clause against a detail line, with a float quantity, a code and subcode, comments, and an
 * image given as a string with an optional blob ID.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class PodPocDetailClause
    {
        public float Qty { get; set; }
        public string Code { get; set; }
        public string SubCode { get; set; }
        public string Comments { get; set; }
        public string Image { get; set; }
        /// <summary>
        /// Use the name as spelled, ImageBlodId; it has no JsonProperty attribute to rename it.
        /// </summary>
        public int? ImageBlodId { get; set; }
    }
}
