/*
 * Mutable card payment progress: reference id, amount, Worldpay page URL and a result URL waiting
 * to be validated.
 */
namespace Elnobex.Mobile.Payment.Model
{
    public class AppState
    {
        public string CardPaymentReferenceId { get; set; }
        public decimal CardPaymentAmount { get; set; }
        public string WorldpayPaymentUrl { get; set; }
        public string WorldpayResultUrlToValidate { get; set; }
    }
}
