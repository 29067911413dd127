/*
 * Clause code and comment chosen for a payment; cleared before completion.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public class PaymentClause
    {
        public string ClauseCode { get; set; }
        public string ClauseComment { get; set; }
    }
}
