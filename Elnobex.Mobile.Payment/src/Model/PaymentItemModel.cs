/*
 * Obsolete payment line with name, quantity and price; TotalDue still sums these prices when there
 * is no receipt data.
 */
using System;

namespace Elnobex.Mobile.Payment.Model
{
    /// <summary>
    /// Payment Item
    /// </summary>
    [Obsolete("Use LineItem from ReceiptData.")]
    public class PaymentItemModel
    {
        public string Name { get; set; }

        public decimal Quantity { get; set; }

        public decimal Price { get; set; }
    }
}
