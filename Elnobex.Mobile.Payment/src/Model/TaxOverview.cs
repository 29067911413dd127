/*
 * Tax breakdown: lines per rate, each with the percentage as text and an amount, plus a stored
 * total.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Payment.Model
{
	public class TaxOverview
	{
		public List<TaxOverviewLineItem> TaxOverviewLineItems { get; set; }
		public decimal Total { get; set; }
	}

	public class TaxOverviewLineItem
	{
		public string TaxPercentageStr { get; set; }
		public decimal TaxAmount { get; set; }
	}
}
