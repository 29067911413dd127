/*
 * Fills the receipt-style payment summary from the payment flow's model and its receipt data. The
 * base class refreshes its own values first. After that, the receipt lists are turned into
 * bindable lines of formatted text, along with subtotals and flags that show or hide sections.
 * UpdateFromPaymentModel reads everything in one pass and assigns each property through
 * SetProperty, so a bound page hears only about values that actually change. CreateItemLines is
 * shared by the four item lists, and the cheque command hands off to the payment flow to show the
 * cheque page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Model;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// The receipt-style summary: delivered and collected items and packaging, additional charges,
    /// tax and rounding from the receipt data, and cheque as a further payment method.
    /// </summary>
    public class SummaryViewModelV2 : SummaryViewModel
    {
        /// <summary>
        /// Each item list stays null when the matching receipt list or its container is null, so a
        /// view bound to it must cope with null as well as with an empty list.
        /// </summary>
        private IList<SummaryLine> _deliveredProducts;
        private IList<SummaryLine> _deliveredBomItems;
        private IList<SummaryLine> _collectedProducts;
        private IList<SummaryLine> _collectedBomItems;
        private IList<SummaryLine> _additionalCharges;
        /// <summary>
        /// Subtotals and amounts are held as text already passed through FormatCurrency, not as
        /// numbers.
        /// </summary>
        private string _additionalChargesSubtotal;
        private IList<SummaryLine> _taxOverviewItems;
        private string _taxOverviewSubtotal;
        /// <summary>
        /// The Show and Display flags control visibility separately from the amounts, which are
        /// formatted even when they are zero.
        /// </summary>
        private bool _showDeliveryTotal;
        private string _deliveryTotal;
        private bool _showRoundingAmount;
        private string _roundingAmount;
        private bool _showFreeOfChargeFootnote;
        private string _chequePaid;
        private bool _displayChequePaid;
        private bool _isChequePaymentAllowed;

        public IList<SummaryLine> DeliveredProducts
        {
            get => _deliveredProducts;
            set => SetProperty(ref _deliveredProducts, value);
        }

        public IList<SummaryLine> DeliveredBomItems
        {
            get => _deliveredBomItems;
            set => SetProperty(ref _deliveredBomItems, value);
        }

        public IList<SummaryLine> CollectedProducts
        {
            get => _collectedProducts;
            set => SetProperty(ref _collectedProducts, value);
        }

        public IList<SummaryLine> CollectedBomItems
        {
            get => _collectedBomItems;
            set => SetProperty(ref _collectedBomItems, value);
        }

        public IList<SummaryLine> AdditionalCharges
        {
            get => _additionalCharges;
            set => SetProperty(ref _additionalCharges, value);
        }

        public string AdditionalChargesSubtotal
        {
            get => _additionalChargesSubtotal;
            set => SetProperty(ref _additionalChargesSubtotal, value);
        }

        public IList<SummaryLine> TaxOverviewItems
        {
            get => _taxOverviewItems;
            set => SetProperty(ref _taxOverviewItems, value);
        }

        public string TaxOverviewSubtotal
        {
            get => _taxOverviewSubtotal;
            set => SetProperty(ref _taxOverviewSubtotal, value);
        }

        public bool ShowDeliveryTotal
        {
            get => _showDeliveryTotal;
            set => SetProperty(ref _showDeliveryTotal, value);
        }

        public string DeliveryTotal
        {
            get => _deliveryTotal;
            set => SetProperty(ref _deliveryTotal, value);
        }

        public bool ShowRoundingAmount
        {
            get => _showRoundingAmount;
            set => SetProperty(ref _showRoundingAmount, value);
        }

        public string RoundingAmount
        {
            get => _roundingAmount;
            set => SetProperty(ref _roundingAmount, value);
        }

        public bool ShowFreeOfChargeFootnote
        {
            get => _showFreeOfChargeFootnote;
            set => SetProperty(ref _showFreeOfChargeFootnote, value);
        }

        public string ChequePaid
        {
            get => _chequePaid;
            set => SetProperty(ref _chequePaid, value);
        }

        public bool DisplayChequePaid
        {
            get => _displayChequePaid;
            set => SetProperty(ref _displayChequePaid, value);
        }

        public bool IsChequePaymentAllowed
        {
            get => _isChequePaymentAllowed;
            set => SetProperty(ref _isChequePaymentAllowed, value);
        }

        public ICommand ChequePaymentCommand { get; }

        public SummaryViewModelV2(IPaymentFlow paymentFlow, ICurrencyFormatter currencyFormatter, ILocalise localise, ILogger logger)
            : base(paymentFlow, currencyFormatter, localise, logger)
        {
            // The lambda is async, so executing the command returns before the task that shows the
            // cheque page has finished.
            ChequePaymentCommand = new Command(async () => await _paymentFlow.DisplayChequePaymentPageAsync());
        }

        public override void UpdateFromPaymentModel()
        {
            // Calling the base first keeps its own properties current; without it they would stay
            // stale while the receipt properties below change.
            base.UpdateFromPaymentModel();

            var paymentModel = _paymentFlow.PaymentModel;
            // ReceiptData is dereferenced without a check, so it must be set before this runs;
            // only the nested lists below are guarded with ?.
            var receiptData = paymentModel.ReceiptData;

            DeliveredProducts = CreateItemLines(receiptData.DeliveryItems?.Products);
            DeliveredBomItems = CreateItemLines(receiptData.DeliveryItems?.BillOfMaterials);
            CollectedProducts = CreateItemLines(receiptData.CollectionItems?.Products);
            CollectedBomItems = CreateItemLines(receiptData.CollectionItems?.BillOfMaterials);

            // Null PaymentHeaders gives a null list, while the subtotal still falls back to zero.
            // For example, headers priced 2.50 and 1.25 give two lines and a subtotal formatted
            // from 3.75.
            AdditionalCharges = receiptData.PaymentHeaders?
                .Select(x => new SummaryLine { Description = x.Description, Price = FormatCurrency(x.Price) })
                .ToList();
            AdditionalChargesSubtotal = FormatCurrency(receiptData.PaymentHeaders?.Sum(x => x.Price) ?? 0);

            // Each tax line shows its percentage text as the description and its tax amount as the
            // price. The subtotal comes from TaxOverview.Total rather than being summed from these
            // lines.
            TaxOverviewItems = receiptData.TaxOverview?.TaxOverviewLineItems?
                .Select(x => new SummaryLine { Description = x.TaxPercentageStr, Price = FormatCurrency(x.TaxAmount) })
                .ToList();
            TaxOverviewSubtotal = FormatCurrency(receiptData.TaxOverview?.Total ?? 0);

            // The delivery total and rounding lines show whenever the value is non-zero, so a
            // negative rounding is shown too.
            ShowDeliveryTotal = receiptData.DeliveryTotal != 0;
            DeliveryTotal = FormatCurrency(receiptData.DeliveryTotal);
            ShowRoundingAmount = receiptData.Rounding != 0;
            RoundingAmount = FormatCurrency(receiptData.Rounding);
            // GetCombinedLineItems is called without a null check, and the footnote is shown when
            // at least one of its items is free of charge.
            ShowFreeOfChargeFootnote = receiptData.GetCombinedLineItems().Any(x => x.IsFreeOfCharge);

            // With no cheque payment, the paid text is formatted from zero but stays hidden: a
            // null ChequePayment makes the lifted comparison null > 0, which is false.
            ChequePaid = FormatCurrency(paymentModel.ChequePayment?.Amount ?? 0);
            DisplayChequePaid = paymentModel.ChequePayment?.Amount > 0;
            // Cheque availability comes from the base class's allowed-method check, using the
            // literal name "Cheque".
            IsChequePaymentAllowed = IsPaymentMethodAllowed("Cheque");
        }

        /// <summary>
        /// Free-of-charge lines are marked with the asterisk the footnote explains.
        /// </summary>
        private IList<SummaryLine> CreateItemLines(List<LineItem> lineItems)
        {
            // A null list gives null rather than an empty list, and the quantity is written in the
            // view model's Culture. For example, ActualQty 2 marked free of charge gives Qty "2"
            // and its formatted price followed by " *".
            return lineItems?
                .Select(x => new SummaryLine
                {
                    Qty = x.ActualQty.ToString(Culture),
                    Description = x.Description,
                    Price = FormatCurrency(x.Price) + (x.IsFreeOfCharge ? " *" : "")
                })
                .ToList();
        }
    }
}
