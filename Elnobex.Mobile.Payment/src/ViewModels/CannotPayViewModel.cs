/*
 * Backs the cannot-pay page. Each of the three inputs runs UpdateOkToComplete on every set, so the
 * confirm state follows what the user types. Confirm checks the inputs again, writes the clause
 * code, reference and parsed amount into the flow's shared payment model, saves the model through
 * the flow and pops the page. The summary page then reads the stored values from that same model.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Model;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Records why the customer cannot pay, with a reference and the amount they can pay, if any;
    /// that amount then becomes the amount due.
    /// </summary>
    public class CannotPayViewModel : ViewModelBase
    {
        private string _partialPayAmount;
        private ClauseCode _cannotPayClauseCode;
        private string _cannotPayReference;
        private bool _okToComplete;
        private readonly IPaymentFlow _paymentFlow;
        private readonly ILocalise _localise;
        private readonly INavigationService _navigationService;

        public string PartialPayAmount
        {
            get => _partialPayAmount;
            set
            {
                // The value is stored before UpdateOkToComplete runs, so the check sees the new
                // text.
                SetProperty(ref _partialPayAmount, value);
                UpdateOkToComplete();
            }
        }

        public List<ClauseCode> ClauseCodes { get; }

        public ClauseCode CannotPayClauseCode
        {
            get => _cannotPayClauseCode;
            set
            {
                SetProperty(ref _cannotPayClauseCode, value);
                UpdateOkToComplete();
            }
        }

        public string CannotPayReference
        {
            get => _cannotPayReference;
            set
            {
                SetProperty(ref _cannotPayReference, value);
                UpdateOkToComplete();
            }
        }

        public bool OkToComplete
        {
            get => _okToComplete;
            set => SetProperty(ref _okToComplete, value);
        }

        public string CurrencySymbol { get; }

        public bool DisplayCurrencySymbolBeforeValue { get; }

        public ICommand ConfirmCannotPayCommand { get; }

        public CannotPayViewModel(IPaymentFlow paymentFlow, ILocalise localise, INavigationService navigationService)
        {
            _paymentFlow = paymentFlow;
            _localise = localise;
            _navigationService = navigationService;
            var culture = _localise.GetCurrentCultureInfo();
            // This holds the model's own list reference, so the choices are exactly the clause
            // codes the model carries.
            ClauseCodes = _paymentFlow.PaymentModel.ClauseCodes;
            CurrencySymbol = CurrencyDisplay.GetSymbol(_paymentFlow.PaymentModel.Currency, culture);
            DisplayCurrencySymbolBeforeValue = CurrencyDisplay.IsSymbolBeforeValue(_paymentFlow.PaymentModel.Currency, culture);
            ConfirmCannotPayCommand = new Command(async () => await ConfirmCannotPayAsync());
        }

        /// <summary>
        /// A blank amount means the customer can pay nothing.
        /// </summary>
        private bool TryGetPartialPayAmount(out decimal amount)
        {
            // The out value must be assigned before the blank path skips TryParse, so a blank
            // entry returns true with 0. For example, "" gives true and 0, "-5" parses but gives
            // false, and "abc" gives false.
            amount = 0;
            return string.IsNullOrWhiteSpace(PartialPayAmount)
                || (decimal.TryParse(PartialPayAmount, NumberStyles.Number, _localise.GetCurrentCultureInfo(), out amount) && amount >= 0);
        }

        private void UpdateOkToComplete()
        {
            // Confirm is allowed only when a clause is picked, the reference is not blank, and the
            // amount is blank or a non-negative number in the current culture. For example,
            // "1,250.00" under en-GB parses to 1250.
            OkToComplete = CannotPayClauseCode != null && !string.IsNullOrWhiteSpace(CannotPayReference) && TryGetPartialPayAmount(out _);
        }

        private async Task ConfirmCannotPayAsync()
        {
            // The Command has no CanExecute, so it can run while the inputs are invalid. The
            // amount is also parsed again here to get its value.
            if (!OkToComplete || !TryGetPartialPayAmount(out var amount))
            {
                return;
            }

            var paymentModel = _paymentFlow.PaymentModel;
            paymentModel.CannotPayClauseCode = CannotPayClauseCode.Code;
            paymentModel.CannotPayPin = CannotPayReference;
            // A blank entry stores 0 here, not null, so the cash check's PartialPayAmount ??
            // TotalDue then compares against 0.
            paymentModel.PartialPayAmount = amount;
            // The model is saved before the pop, so the stored model already holds these values
            // when the page closes.
            _paymentFlow.SavePaymentModel();
            await _navigationService.PopAsync();
        }
    }
}
