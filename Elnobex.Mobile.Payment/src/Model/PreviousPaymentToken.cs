using System;

namespace Elnobex.Mobile.Payment.Model
{
    /// <summary>
    /// Payment Token
    /// </summary>
    public class PreviousPaymentToken
    {
        /// <summary>
        /// Id of the Payment Token
        /// </summary>
        public int PaymentTokenId { get; set; }

        /// <summary>
        /// Expiry date of the Payment Token
        /// </summary>
        public DateTime? PaymentTokenExpiry { get; set; }

        /// <summary>
        /// Last 4 digits of the card
        /// </summary>
        public string PaymentCardNumberLast4Digits { get; set; }
    }
}
