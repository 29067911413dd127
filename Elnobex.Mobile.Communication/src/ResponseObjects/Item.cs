/*
 * Item in a response container: its code, barcode, description, ordered, planned and actual
 * quantities, restrictions and reason codes. The constructor creates the restrictions object and
 * an empty reason code list, so a new item has neither set to null.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class Item
    {
        public Item()
        {
            Restrictions = new Restrictions();
            ReasonCodes = new List<ItemReasonCode>();
        }

        public string ItemCode { get; set; }
        public string ItemBarcode { get; set; }
        public string Description { get; set; }
        public double OrderedQuantity { get; set; }
        public double PlannedQuantity { get; set; }
        public double ActualQuantity { get; set; }
        public Restrictions Restrictions { get; set; }

        public List<ItemReasonCode> ReasonCodes { get; set; }
    }
}
