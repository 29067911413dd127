/*
 * One item in a request container: its code, description and actual quantity, plus reason codes
 * that each carry a quantity.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class ItemEntity
    {
        public string ItemCode { get; set; }
        public string Description { get; set; }
        public double ActualQuantity { get; set; }
        public List<ReasonCode> ReasonCodes { get; set; }
    }
}
