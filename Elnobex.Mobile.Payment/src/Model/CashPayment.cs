/*
 * Cash amount taken and its reference number, which is cleared before completion.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public class CashPayment
    {
        public decimal Amount { get; set; }
        public string PaymentReferenceNumber { get; set; }
    }
}
