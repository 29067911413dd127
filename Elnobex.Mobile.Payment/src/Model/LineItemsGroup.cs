/*
 * Product and bill-of-materials lines with their subtotals and a group total; all totals are
 * stored values and are not computed from the lists.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Payment.Model
{
	public class LineItemsGroup
	{
		public List<LineItem> Products { get; set; }
		public decimal ProductsSubTotal { get; set; }
		public List<LineItem> BillOfMaterials { get; set; }
		public decimal BillOfMaterialsSubTotal { get; set; }
		public decimal GroupTotal { get; set; }
	}
}
