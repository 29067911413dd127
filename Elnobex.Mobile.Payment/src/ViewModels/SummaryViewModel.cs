/*
 * Turns the flow's payment model into display strings, visibility flags and commands for the
 * summary page. UpdateFromPaymentModel rebuilds every value from the model, so changes made by the
 * payment pages show once it runs again. The card command chooses the selection page or the card
 * page from the model's UsePaymentTokens flag. The complete command builds a new completion
 * handler on each press. The helpers are protected and the update method is virtual, so a derived
 * view model can reuse and extend them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Payment.Factories;
using Elnobex.Mobile.Payment.Helpers;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// What is owed and paid so far, and the payment methods the calling application allows.
    /// The figures are read again from the payment model each time the page appears.
    /// </summary>
    public class SummaryViewModel : ViewModelBase
    {
        private IList<SummaryLine> _summaryLines;
        private string _total;
        private string _cashPaid;
        private bool _displayCashPaid;
        private string _balanceDue;
        private bool _isCashPaymentAllowed;
        private bool _isCardPaymentAllowed;
        private bool _cardPaymentButtonEnabled;
        private bool _isCannotPayAllowed;
        private bool _completeButtonEnabled;
        /// <summary>
        /// These are protected so a derived summary view model can read the model and format
        /// amounts in the same way.
        /// </summary>
        protected readonly IPaymentFlow _paymentFlow;
        protected readonly ICurrencyFormatter _currencyFormatter;
        protected readonly ILocalise _localise;
        private readonly ILogger _logger;

        public IList<SummaryLine> SummaryLines
        {
            get => _summaryLines;
            set => SetProperty(ref _summaryLines, value);
        }

        public string Total
        {
            get => _total;
            set => SetProperty(ref _total, value);
        }

        public string CashPaid
        {
            get => _cashPaid;
            set => SetProperty(ref _cashPaid, value);
        }

        public bool DisplayCashPaid
        {
            get => _displayCashPaid;
            set => SetProperty(ref _displayCashPaid, value);
        }

        public string BalanceDue
        {
            get => _balanceDue;
            set => SetProperty(ref _balanceDue, value);
        }

        public bool IsCashPaymentAllowed
        {
            get => _isCashPaymentAllowed;
            set => SetProperty(ref _isCashPaymentAllowed, value);
        }

        public bool IsCardPaymentAllowed
        {
            get => _isCardPaymentAllowed;
            set => SetProperty(ref _isCardPaymentAllowed, value);
        }

        public bool CardPaymentButtonEnabled
        {
            get => _cardPaymentButtonEnabled;
            set => SetProperty(ref _cardPaymentButtonEnabled, value);
        }

        public bool IsCannotPayAllowed
        {
            get => _isCannotPayAllowed;
            set => SetProperty(ref _isCannotPayAllowed, value);
        }

        public bool CompleteButtonEnabled
        {
            get => _completeButtonEnabled;
            set => SetProperty(ref _completeButtonEnabled, value);
        }

        public ICommand CashPaymentCommand { get; }
        public ICommand CardPaymentCommand { get; }
        public ICommand CannotPayCommand { get; }
        public ICommand CompleteFlowCommand { get; }

        public SummaryViewModel(IPaymentFlow paymentFlow, ICurrencyFormatter currencyFormatter, ILocalise localise, ILogger logger)
        {
            _paymentFlow = paymentFlow;
            _currencyFormatter = currencyFormatter;
            _localise = localise;
            _logger = logger;
            CashPaymentCommand = new Command(async () => await _paymentFlow.DisplayCashPaymentPageAsync());
            // With saved cards in use the driver first chooses between the saved card and a new one.
            CardPaymentCommand = new Command(async () =>
            {
                if (_paymentFlow.PaymentModel.UsePaymentTokens)
                    await _paymentFlow.DisplayCardSelectionPageAsync();
                else
                    await _paymentFlow.DisplayCardPaymentPageAsync();
            });
            CannotPayCommand = new Command(async () => await _paymentFlow.DisplayCannotPayPageAsync());
            // A new handler is built on each press, so it uses the model as it stands at that
            // moment.
            CompleteFlowCommand = new Command(async () => await new PaymentCompletionHandlerFactory(_paymentFlow, _logger).Create().CompletePaymentAsync());
        }

        public virtual void UpdateFromPaymentModel()
        {
            var paymentModel = _paymentFlow.PaymentModel;
            paymentModel.LogAmounts(_logger);

            // If Items is null, SummaryLines is null. The quantity format "0.##" shows 2.00 as "2"
            // and 1.5 as "1.5".
            SummaryLines = paymentModel.Items?
                .Select(x => new SummaryLine { Qty = x.Quantity.ToString("0.##", Culture), Description = x.Name, Price = FormatCurrency(x.Price) })
                .ToList();
            Total = FormatCurrency(paymentModel.TotalDue);
            // With no cash payment this formats zero, and DisplayCashPaid below hides it.
            CashPaid = FormatCurrency(paymentModel.CashPayment?.Amount ?? 0);
            // A null payment gives a null comparison, which counts as false, and so does zero.
            DisplayCashPaid = paymentModel.CashPayment?.Amount > 0;
            BalanceDue = FormatCurrency(paymentModel.BalanceDue);

            IsCashPaymentAllowed = IsPaymentMethodAllowed("Cash");
            IsCardPaymentAllowed = IsPaymentMethodAllowed("Card");
            // Card payment is disabled once the balance is zero or negative, that is, when the
            // total is paid or overpaid.
            CardPaymentButtonEnabled = paymentModel.BalanceDue > 0;
            // In the completion check below, a balance of 5 with ClausePaymentDiscrepancies set
            // and TotalPaid 45 enables completion, while TotalPaid 0 does not.
            IsCannotPayAllowed = paymentModel.CannotPayEnabled;
            // A payment that differs from the amount due can only be completed where the calling
            // application takes a clause for the difference.
            CompleteButtonEnabled = paymentModel.BalanceDue == 0 || (paymentModel.ClausePaymentDiscrepancies && paymentModel.TotalPaid > 0);
        }

        /// <summary>
        /// The culture is read on each access, so a language change shows on the next update.
        /// </summary>
        protected CultureInfo Culture => _localise.GetCurrentCultureInfo();

        protected string FormatCurrency(decimal amount)
        {
            // Every amount is shown in the model's currency, whatever the culture.
            return _currencyFormatter.FormatCurrency(amount, _paymentFlow.PaymentModel.Currency, Culture);
        }

        /// <summary>
        /// PaymentMethod lists the methods the calling application allows, e.g. "Cash,Card,Cheque".
        /// </summary>
        protected bool IsPaymentMethodAllowed(string paymentMethod)
        {
            // This is a case-insensitive substring search: "cash" is found in "CASH,CARD". A null
            // PaymentMethod makes the comparison null, which gives false.
            return _paymentFlow.PaymentModel.PaymentMethod?.IndexOf(paymentMethod, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
