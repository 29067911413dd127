/*
 * Lists the outcomes a Worldpay result URL can map to, with None first.
 */
namespace Elnobex.Mobile.Payment.Helpers
{
    public enum WorldpayResultUrlType
    {
        None,
        Pending,
        Success,
        Cancelled,
        Failed,
        Error
    }
}
