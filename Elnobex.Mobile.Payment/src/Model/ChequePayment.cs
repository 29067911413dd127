/*
 * Cheque details: amount, payee, amount in words, address, date and references. The completion
 * handler factory clears PaymentReferenceNumber before each chain is built and leaves
 * AccountReferenceNumber alone.
 */
using System;

namespace Elnobex.Mobile.Payment.Model
{
    public class ChequePayment
    {
        public decimal Amount { get; set; }
        public string PayName { get; set; }
        public string AmountInWords { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string County { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public DateTime PaymentDate { get; set; }
        public string PaymentReferenceNumber { get; set; }
        public string AccountReferenceNumber { get; set; }
    }
}
