/*
 * Stored entity pairing a reason code with its description text.
 */
using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.SmartFlow.Data.ClickAndCollect
{
    public class ReasonCode : EntityBase<ReasonCode>
    {
        public string Code { get; set; }

        public string Description { get; set; }
    }
}
