/*
 * Builds the page that explains a mismatch between the amount paid and the amount due, and records
 * the clause the user chooses. The constructor reads the payment model once, formats both totals
 * in the current culture and picks underpayment or overpayment wording. CompleteClause then
 * validates the selection, stores it on the payment model, saves the model and completes the
 * current page.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Model;
using Elnobex.Mobile.Payment.Resources;
using Elnobex.Mobile.Payment.Validators;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Asks for the clause, and its free text where the clause takes one, that explains why the
    /// amount paid differs from the amount due.
    /// </summary>
    public class UnderOverpaymentClauseViewModel : ViewModelBase
    {
        /// <summary>
        /// Both selection fields start null and are set by binding. CompleteClause reads
        /// SelectedClauseCode.Code after validation, so a null selection has to fail Validate.
        /// </summary>
        private ClauseCode _selectedClauseCode;
        private string _clauseReason;
        private readonly IPaymentFlow _paymentFlow;
        private readonly IFormValidator _formValidator;

        public string UnderOverpaymentTitle { get; }

        public string UnderOverpaymentMessage { get; }

        public List<ClauseCode> ClauseCodes { get; }

        public ClauseCode SelectedClauseCode
        {
            get => _selectedClauseCode;
            set => SetProperty(ref _selectedClauseCode, value);
        }

        public string ClauseReason
        {
            get => _clauseReason;
            set => SetProperty(ref _clauseReason, value);
        }

        public ICommand CompleteClauseCommand { get; }

        public UnderOverpaymentClauseViewModel(IPaymentFlow paymentFlow, ICurrencyFormatter currencyFormatter, ILocalise localise, IFormValidator formValidator)
        {
            _paymentFlow = paymentFlow;
            _formValidator = formValidator;
            var paymentModel = _paymentFlow.PaymentModel;
            var culture = localise.GetCurrentCultureInfo();
            var totalPaid = currencyFormatter.FormatCurrency(paymentModel.TotalPaid, paymentModel.Currency, culture);
            var totalDue = currencyFormatter.FormatCurrency(paymentModel.TotalDue, paymentModel.Currency, culture);
            // Equal totals count as overpayment, since only a strictly smaller paid amount picks
            // the underpayment texts. For example, paid 40 against due 50 gives the underpayment
            // title, with the paid text inserted as {0} and the due text as {1}.
            var isUnderpayment = paymentModel.TotalPaid < paymentModel.TotalDue;
            UnderOverpaymentTitle = isUnderpayment ? Strings.UnderpaymentTitle : Strings.OverpaymentTitle;
            UnderOverpaymentMessage = string.Format(isUnderpayment ? Strings.UnderpaymentMessage : Strings.OverpaymentMessage, totalPaid, totalDue);
            // This is the payment model's own list instance, not a copy.
            ClauseCodes = paymentModel.ClauseCodes;
            CompleteClauseCommand = new Command(CompleteClause);
        }

        private void CompleteClause()
        {
            if (!_formValidator.Validate(SelectedClauseCode, ClauseReason))
            {
                // A failed validation returns without touching the payment model or Completed.
                return;
            }

            _paymentFlow.PaymentModel.PaymentClause = new PaymentClause
            {
                ClauseCode = SelectedClauseCode.Code,
                ClauseComment = ClauseReason
            };
            _paymentFlow.SavePaymentModel();
            // Completed is set before the page is completed, so whatever reads the page's result
            // sees true.
            Completed = true;
            _paymentFlow.CompleteCurrentPageWithResult();
        }
    }
}
