using Elnobex.Mobile.Logging;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Payment.Model
{
    /// <summary>
    ///  Payment description
    /// </summary>
    public class PaymentModel
    {
        /// <summary>
        /// TMC URL
        /// </summary>
        public string TmcUrl { get; set; }

        /// <summary>
        /// TMC Auth Token
        /// </summary>
        public string TmcAuthToken { get; set; }

        /// <summary>
        /// Route Id that this payment item is for
        /// </summary>
        public string RouteId { get; set; }

        /// <summary>
        /// Journey Id that this payment item is for
        /// </summary>
        public string JourneyId { get; set; }

        /// <summary>
        /// JourneyDrop Id that this payment item is for
        /// </summary>
        public string JourneyDropId { get; set; }

        /// <summary>
        /// Payment Method
        /// </summary>
        public string PaymentMethod { get; set; }

        /// <summary>
        /// Payment Provider
        /// </summary>
        public string PaymentProvider { get; set; }

        /// <summary>
        /// Currency.  Must be a valid ISO4217 currency
        /// </summary>
        public string Currency { get; set; }

        /// <summary>
        /// Items to be paid for
        /// </summary>
        [System.Obsolete("Items are now broken down on ReceiptData.")]
        public List<PaymentItemModel> Items { get; set; }
        
        /// <summary>
        /// Limit on how much cash can be entered
        /// </summary>
        public decimal CashOverPaymentLimit { get; set; }

        /// <summary>
        /// Serialised version of AppState that can be save to disk
        /// </summary>
        public string AppStateJson { get; set; }

        /// <summary>
        /// Cash Paid 
        /// </summary>
        [System.Obsolete("Cash payments are now broken down on CashPayment.")]
        public decimal CashPaid { get; set; }

        /// <summary>
        /// Card Paid 
        /// </summary>
        public decimal CardPaid { get; set; }
        public string TransactionId { get; set; }

        /// <summary>
        /// Total to paid by the user
        /// </summary>
        [JsonIgnore]
        public decimal TotalPaid
        {
            // A missing cash or cheque payment counts as 0. The obsolete CashPaid is not included.
            get { return (this.CardPaid + (this.CashPayment?.Amount ?? 0) + (this.ChequePayment?.Amount ?? 0)); }
        }

        /// <summary>
        /// Total Payment Due
        /// </summary>
        [JsonIgnore]
        public decimal TotalDue
        {
            get
            {
                // ReceiptData always takes precedence over the obsolete Items list.
                if (this.ReceiptData != null)
                {
                    return this.ReceiptData.TotalToPay;
                }

                // Sums each item's Price, and gives 0 when Items is null.
                return this.Items?.Sum(x => x.Price) ?? 0m;
            }
        }

        /// <summary>
        /// Balance to pay due
        /// </summary>
        [JsonIgnore]
        public decimal BalanceDue
        {
            get
            {
                // An agreed PartialPayAmount replaces TotalDue as the target, and overpayment
                // clamps to 0. For example, due 50 and paid 30 gives 20; partial 40 and paid 30
                // gives 10; paid 60 gives 0.
                return System.Math.Max(0, this.PartialPayAmount.HasValue ? this.PartialPayAmount.Value - this.TotalPaid : this.TotalDue - TotalPaid);
            }
        }
        
        /// <summary>
        /// The breakdown of the items to pay by category
        /// </summary>
        public ReceiptDataModel ReceiptData { get; set; }

        /// <summary>
        /// Previous payment tokens and metadata about them
        /// </summary>
        public List<PreviousPaymentToken> PreviousPaymentTokens { get; set; }

        /// <summary>
        /// Is the feature to use previously saved cards enabled or not
        /// </summary>
        public bool UsePaymentTokens { get; set; }

        public string DataProcessingAgreementUrl { get; set; }

        public List<ClauseCode> ClauseCodes { get; set; }

        /// <summary>
        /// Null means the full TotalDue is expected.
        /// </summary>
        public decimal? PartialPayAmount { get; set; }

        /// <summary>
        /// When set, IsUnderOverPayment in the completion factory is always false.
        /// </summary>
        public string CannotPayClauseCode { get; set; }
        public string CannotPayPin { get; set; }

        public bool CannotPayEnabled { get; set; }

        public Site Site { get; set; }

        public CashPayment CashPayment { get; set; }

        public ChequePayment ChequePayment { get; set; }

        public PaymentClause PaymentClause { get; set; }

        public bool ClausePaymentDiscrepancies { get; set; }

        public bool CapturePaymentReference { get; set; }

        public void LogAmounts(ILogger logger)
        {
            var cashAmount = this.CashPayment?.Amount ?? 0;
            var chequeAmount = this.ChequePayment?.Amount ?? 0;
            // A null PartialPayAmount prints as empty text, not 0.00.
            logger.LogMessage(LogLevel.Debug, $"Currency: {this.Currency} TotalDue: {this.TotalDue:0.00} CashPaid: {cashAmount:0.00} CardPaid: {this.CardPaid:0.00} ChequePaid: {chequeAmount:0.00} PartialPayAmount: {this.PartialPayAmount:0.00} TotalPaid: {this.TotalPaid:0.00} BalanceDue: {this.BalanceDue:0.00}");
        }
    }
}
