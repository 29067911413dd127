/*
 * Receipt breakdown of delivery and collection items, headers, tax, rounding and the total to pay,
 * which PaymentModel uses as TotalDue whenever it is present. GetCombinedLineItems flattens the
 * item groups into one new list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Payment.Model
{
	public class ReceiptDataModel
	{
		public string Currency { get; set; }
		public LineItemsGroup DeliveryItems { get; set; }
		public LineItemsGroup CollectionItems { get; set; }
		public List<HeaderLine> PaymentHeaders { get; set; }
		public TaxOverview TaxOverview { get; set; }
		public decimal DeliveryTotal { get; set; }
		public decimal Rounding { get; set; }
		public decimal TotalToPay { get; set; }

		public IList<LineItem> GetCombinedLineItems()
		{
			var paymentItems = new List<LineItem>();

			// The order is delivery products, delivery bill of materials, collection products,
			// then collection bill of materials. Null groups or lists are skipped, so an empty
			// receipt returns an empty list.
			if (this.DeliveryItems?.Products?.Any() == true)
			{
				paymentItems.AddRange(this.DeliveryItems.Products);
			}

			if (this.DeliveryItems?.BillOfMaterials?.Any() == true)
			{
				paymentItems.AddRange(this.DeliveryItems.BillOfMaterials);
			}

			if (this.CollectionItems?.Products?.Any() == true)
			{
				paymentItems.AddRange(this.CollectionItems.Products);
			}

			if (this.CollectionItems?.BillOfMaterials?.Any() == true)
			{
				paymentItems.AddRange(this.CollectionItems.BillOfMaterials);
			}

			return paymentItems;
		}
	}
}
