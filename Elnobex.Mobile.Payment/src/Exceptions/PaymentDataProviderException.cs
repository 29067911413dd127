using System;

namespace Elnobex.Mobile.Payment.Exceptions
{
    /// <summary>
    /// Thrown by a payment data provider when the calling application's data cannot be read or
    /// written.
    /// </summary>
    public class PaymentDataProviderException : Exception
    {
        public PaymentDataProviderException(string message)
            : base(message)
        {
        }
    }
}
