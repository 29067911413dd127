/*
 * One receipt line: description, actual quantity, price and a free-of-charge flag.
 */
namespace Elnobex.Mobile.Payment.Model
{
	public class LineItem
	{
		public string Description { get; set; }
		public int ActualQty { get; set; }
		public decimal Price { get; set; }
		public bool IsFreeOfCharge { get; set; }
	}
}
