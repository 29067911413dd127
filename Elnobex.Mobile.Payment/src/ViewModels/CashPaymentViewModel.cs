/*
 * Backs the cash entry page. The entry is parsed in the current culture, and any unparseable or
 * negative value gets an alert. The new cash payment is put on the model before the over-payment
 * check because that check reads the model's totals. If the limit is exceeded, the earlier cash
 * payment is put back. Otherwise the model is saved and the page is popped.
 */
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Model;
using Elnobex.Mobile.Payment.Resources;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Takes the cash amount collected. It replaces any earlier cash payment and may differ from the
    /// balance due; an overpayment is limited by the model's CashOverPaymentLimit.
    /// </summary>
    public class CashPaymentViewModel : ViewModelBase
    {
        private string _cashAmount;
        private readonly IPaymentFlow _paymentFlow;
        private readonly ILocalise _localise;
        private readonly ICurrencyFormatter _currencyFormatter;
        private readonly INavigationService _navigationService;

        public string CashAmount
        {
            get => _cashAmount;
            set => SetProperty(ref _cashAmount, value);
        }

        public string CurrencySymbol { get; }

        public bool DisplayCurrencySymbolBeforeValue { get; }

        public ICommand ConfirmCashPaymentCommand { get; }

        public CashPaymentViewModel(IPaymentFlow paymentFlow, ILocalise localise, ICurrencyFormatter currencyFormatter, INavigationService navigationService)
        {
            _paymentFlow = paymentFlow;
            _localise = localise;
            _currencyFormatter = currencyFormatter;
            _navigationService = navigationService;
            var culture = _localise.GetCurrentCultureInfo();
            CurrencySymbol = CurrencyDisplay.GetSymbol(_paymentFlow.PaymentModel.Currency, culture);
            DisplayCurrencySymbolBeforeValue = CurrencyDisplay.IsSymbolBeforeValue(_paymentFlow.PaymentModel.Currency, culture);
            ConfirmCashPaymentCommand = new Command(async () => await ConfirmCashPaymentAsync());
        }

        private async Task ConfirmCashPaymentAsync()
        {
            var paymentModel = _paymentFlow.PaymentModel;
            var culture = _localise.GetCurrentCultureInfo();
            // Null or empty text fails TryParse and shows the alert. Zero is accepted.
            if (!decimal.TryParse(CashAmount, NumberStyles.Number, culture, out var amount) || amount < 0)
            {
                await _navigationService.DisplayAlertAsync(Strings.Error, Strings.CashAmountInvalid, Strings.Ok);
                return;
            }

            // The earlier payment is kept so it can be restored. The check below reads TotalPaid
            // from the model, so the new payment has to be in place first.
            var previousCashPayment = paymentModel.CashPayment;
            paymentModel.CashPayment = new CashPayment { Amount = amount };
            // The limit applies to the total paid over the amount expected, partial or full.
            if (paymentModel.TotalPaid - (paymentModel.PartialPayAmount ?? paymentModel.TotalDue) > paymentModel.CashOverPaymentLimit)
            {
                // For example, with TotalDue 50, no partial amount, nothing else paid and a limit
                // of 10, entering 65 gives 65 - 50 = 15, which is over 10, so the old payment
                // returns and nothing is saved.
                paymentModel.CashPayment = previousCashPayment;
                // The limit is formatted in the payment's currency and the current culture for the
                // message.
                var limit = _currencyFormatter.FormatCurrency(paymentModel.CashOverPaymentLimit, paymentModel.Currency, culture);
                await _navigationService.DisplayAlertAsync(Strings.Error, string.Format(Strings.CashOverPaymentLimitExceeded, limit), Strings.Ok);
                return;
            }

            // Only the accepted amount reaches storage, because the save comes after both checks
            // have passed.
            _paymentFlow.SavePaymentModel();
            await _navigationService.PopAsync();
        }
    }
}
