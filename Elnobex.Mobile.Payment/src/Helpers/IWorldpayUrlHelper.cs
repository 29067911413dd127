/*
 * Adds parameters to Worldpay payment URLs and classifies result URLs by outcome.
 */
namespace Elnobex.Mobile.Payment.Helpers
{
    public interface IWorldpayUrlHelper
    {
        string AppendPaymentUrlParams(string paymentUrl);

        WorldpayResultUrlType GetWorldpayResultUrlType(string url);
    }
}
