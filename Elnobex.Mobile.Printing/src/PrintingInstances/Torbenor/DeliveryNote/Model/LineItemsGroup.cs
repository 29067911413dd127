/*
 * Holds one group's product lines and bill-of-materials lines with their preformatted subtotals
 * and a group total. DeliveryNoteModel flattens both lists and gathers these totals as prices.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Printing.PrintingInstances.Torbenor.DeliveryNote.Model
{
    public class LineItemsGroup
    {
        public List<LineItem> Products { get; set; }
        public string ProductsSubTotalStr { get; set; }

        public List<LineItem> BillOfMaterials { get; set; }
        public string BillOfMaterialsSubTotalStr { get; set; }
        public string GroupTotalStr { get; set; }
    }
}
