/*
 * Holds one detail clause line and builds the request object sent onward from it. The quantity's
 * sign carries the overage flag, and the quantity can also be formatted for display.
 */
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public class DetailClause
    {
        public float Qty { get; set; }
        public string Code { get; set; }
        public string SubCode { get; set; }
        public string Comments { get; set; }
        public string Image { get; set; }
        public int? ImageBlodId { get; set; }
        public bool Clean { get; set; }
        public bool Overage { get; set; }
        public string Description { get; set; }
        public int Precision { get; set; }
        
        /// <summary>
        /// Copies every field except Clean, Description and Precision; an overage quantity of 3 is
        /// sent as -3.
        /// </summary>
        public PodPocDetailClause GetRequestObject() 
            => new PodPocDetailClause
            {
                Code = Code, 
                SubCode = SubCode, 
                Comments = Comments, 
                Image = Image, 
                ImageBlodId = ImageBlodId,
                Qty = (Overage ? Qty * -1 : Qty)
            };

        /// <summary>
        /// Left out of JSON; "F" plus Precision sets the decimals, so Qty 2.5 with Precision 2
        /// gives "2.50".
        /// </summary>
        [JsonIgnore]
        public string QtyStr => Qty.ToString($"F{Precision}");
    }
}
