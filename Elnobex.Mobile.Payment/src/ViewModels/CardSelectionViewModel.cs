/*
 * Builds the card choice screen from the model's previous payment tokens. Every flag is computed
 * once, in the constructor. The saved-card command passes that token's id to the card payment
 * page, and the new-card command passes none. The data processing agreement link is offered only
 * when the model has a URL for it.
 */
using System.Linq;
using System.Windows.Input;
using Elnobex.Mobile.Payment.Helpers;
using Elnobex.Mobile.Payment.Model;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// Offers the customer's most recent saved card, unless it has expired, or a new card.
    /// </summary>
    public class CardSelectionViewModel : ViewModelBase
    {
        private readonly IPaymentFlow _paymentFlow;
        private readonly PreviousPaymentToken _savedCard;

        public string SavedCardNumber { get; }
        public bool ShowSavedCardNumber { get; }
        public bool HasNoSavedCardDetails { get; }
        public bool IsSavedCardDetailsExpired { get; }
        public bool IsSavedCardDetailsValid { get; }
        public bool ShowDataProcessingAgreementLink { get; }

        public ICommand PayWithSavedCardCommand { get; }
        public ICommand PayWithNewCardCommand { get; }
        public ICommand DisplayDataProcessingAgreementCommand { get; }

        public CardSelectionViewModel(IPaymentFlow paymentFlow, IDateTimeProvider dateTimeProvider)
        {
            _paymentFlow = paymentFlow;
            // The token chosen is the one with the latest expiry. A null token list and an empty
            // one both leave _savedCard null.
            _savedCard = _paymentFlow.PaymentModel.PreviousPaymentTokens?
                .OrderByDescending(x => x.PaymentTokenExpiry)
                .FirstOrDefault();

            HasNoSavedCardDetails = _savedCard == null;
            ShowSavedCardNumber = _savedCard != null;
            SavedCardNumber = _savedCard == null ? null : "**** **** **** " + _savedCard.PaymentCardNumberLast4Digits;
            // This is a lifted comparison: with no saved card it compares null and gives false, so
            // "expired" is false when there is no card. A card whose expiry is earlier than UtcNow
            // gives true.
            IsSavedCardDetailsExpired = _savedCard?.PaymentTokenExpiry < dateTimeProvider.UtcNow;
            // This needs the explicit null check because the expired flag is also false when there
            // is no card.
            IsSavedCardDetailsValid = _savedCard != null && !IsSavedCardDetailsExpired;
            ShowDataProcessingAgreementLink = !string.IsNullOrWhiteSpace(_paymentFlow.PaymentModel.DataProcessingAgreementUrl);

            // The lambda reads _savedCard when the command runs, and it dereferences it without a
            // null check.
            PayWithSavedCardCommand = new Command(async () => await _paymentFlow.DisplayCardPaymentPageAsync(_savedCard.PaymentTokenId));
            PayWithNewCardCommand = new Command(async () => await _paymentFlow.DisplayCardPaymentPageAsync());
            DisplayDataProcessingAgreementCommand = new Command(async () => await _paymentFlow.DisplayDataProcessingAgreementPage());
        }
    }
}
