/*
 * Backs the cheque form. Only the amount in figures, the amount in words and the pay name affect
 * CanComplete. The address fields, the date and the account number are optional and are copied as
 * entered. The date starts as the device's local day. Confirm checks the inputs again, replaces
 * any earlier cheque payment on the model with a new one, saves the model through the flow and
 * pops the page.
 */
using System;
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
    /// Takes the details of a cheque. Confirm is enabled once the amount in figures, the amount in
    /// words and the pay name are filled in.
    /// </summary>
    public class ChequePaymentViewModel : ViewModelBase
    {
        private string _numberAmount;
        private string _writtenAmount;
        private string _payName;
        private string _address1;
        private string _address2;
        private string _address3;
        private string _county;
        private string _postcode;
        private string _country;
        /// <summary>
        /// Set by the constructor to the local date. The user may change it, and it is stored as
        /// PaymentDate.
        /// </summary>
        private DateTime _dateOfCheque;
        private string _customerAccountNumber;
        /// <summary>
        /// This is recomputed from the three required fields whenever one of them changes.
        /// </summary>
        private bool _canComplete;
        private readonly IPaymentFlow _paymentFlow;
        private readonly ILocalise _localise;
        private readonly INavigationService _navigationService;

        public string NumberAmount
        {
            get => _numberAmount;
            set
            {
                // The value is stored first so that UpdateCanComplete sees the new amount.
                SetProperty(ref _numberAmount, value);
                UpdateCanComplete();
            }
        }

        public string WrittenAmount
        {
            get => _writtenAmount;
            set
            {
                SetProperty(ref _writtenAmount, value);
                UpdateCanComplete();
            }
        }

        public string PayName
        {
            get => _payName;
            set
            {
                SetProperty(ref _payName, value);
                UpdateCanComplete();
            }
        }

        /// <summary>
        /// The address setters do not call UpdateCanComplete, because these fields never block
        /// completion.
        /// </summary>
        public string Address1
        {
            get => _address1;
            set => SetProperty(ref _address1, value);
        }

        public string Address2
        {
            get => _address2;
            set => SetProperty(ref _address2, value);
        }

        public string Address3
        {
            get => _address3;
            set => SetProperty(ref _address3, value);
        }

        public string County
        {
            get => _county;
            set => SetProperty(ref _county, value);
        }

        public string Postcode
        {
            get => _postcode;
            set => SetProperty(ref _postcode, value);
        }

        public string Country
        {
            get => _country;
            set => SetProperty(ref _country, value);
        }

        public DateTime DateOfCheque
        {
            get => _dateOfCheque;
            set => SetProperty(ref _dateOfCheque, value);
        }

        public string CustomerAccountNumber
        {
            get => _customerAccountNumber;
            set => SetProperty(ref _customerAccountNumber, value);
        }

        public bool CanComplete
        {
            get => _canComplete;
            set => SetProperty(ref _canComplete, value);
        }

        public string CurrencySymbol { get; }

        public bool DisplayCurrencySymbolBeforeValue { get; }

        public ICommand ConfirmChequePaymentCommand { get; }

        public ChequePaymentViewModel(IPaymentFlow paymentFlow, ILocalise localise, IDateTimeProvider dateTimeProvider, INavigationService navigationService)
        {
            _paymentFlow = paymentFlow;
            _localise = localise;
            _navigationService = navigationService;
            var culture = _localise.GetCurrentCultureInfo();
            CurrencySymbol = CurrencyDisplay.GetSymbol(_paymentFlow.PaymentModel.Currency, culture);
            DisplayCurrencySymbolBeforeValue = CurrencyDisplay.IsSymbolBeforeValue(_paymentFlow.PaymentModel.Currency, culture);
            // UtcNow is converted to local time before taking Date, so the default is the device's
            // own day. For example, 23:30 UTC on a device at UTC+2 gives the following day.
            DateOfCheque = dateTimeProvider.UtcNow.ToLocalTime().Date;
            ConfirmChequePaymentCommand = new Command(async () => await ConfirmChequePaymentAsync());
        }

        private bool TryGetAmount(out decimal amount)
        {
            // Unlike cash, a cheque of zero is rejected: "0" gives false and "12.50" under en-GB
            // gives true. Null text fails to parse.
            return decimal.TryParse(NumberAmount, NumberStyles.Number, _localise.GetCurrentCultureInfo(), out amount) && amount > 0;
        }

        private void UpdateCanComplete()
        {
            // The written amount is only checked for non-blank text. It is not compared with the
            // figures.
            CanComplete = TryGetAmount(out _) && !string.IsNullOrWhiteSpace(WrittenAmount) && !string.IsNullOrWhiteSpace(PayName);
        }

        private async Task ConfirmChequePaymentAsync()
        {
            // The Command has no CanExecute, so the rule is enforced again here. The amount is
            // also parsed again to get its value.
            if (!CanComplete || !TryGetAmount(out var amount))
            {
                return;
            }

            // The earlier ChequePayment is replaced as a whole, so any reference set on it before
            // is dropped.
            _paymentFlow.PaymentModel.ChequePayment = new ChequePayment
            {
                Amount = amount,
                PayName = PayName,
                AmountInWords = WrittenAmount,
                Address1 = Address1,
                Address2 = Address2,
                Address3 = Address3,
                County = County,
                Postcode = Postcode,
                Country = Country,
                PaymentDate = DateOfCheque,
                AccountReferenceNumber = CustomerAccountNumber
            };
            // The save happens before the pop, so the stored model holds the cheque when the
            // summary is shown again.
            _paymentFlow.SavePaymentModel();
            await _navigationService.PopAsync();
        }
    }
}
