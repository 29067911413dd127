/*
 * Exposes Worldpay card page state as read-write properties, so helpers that take the view model
 * as a parameter can update it.
 */
namespace Elnobex.Mobile.Payment.ViewModels
{
    public interface IWorldpayCardPaymentViewModel
    {
        bool IsLoading { get; set; }
        bool ShowRetryButton { get; set; }
        bool IsValidationInProgress { get; set; }
        bool IsPaymentUrlAvailable { get; set; }
        string PaymentUrl { get; set; }
        bool Error { get; set; }
        string ErrorMessage { get; set; }
    }
}
