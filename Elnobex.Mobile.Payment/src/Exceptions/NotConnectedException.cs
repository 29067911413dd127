using System;

namespace Elnobex.Mobile.Payment.Exceptions
{
    /// <summary>
    /// Thrown when a server call is attempted with no network connection.
    /// </summary>
    public class NotConnectedException : Exception
    {
        public NotConnectedException(string message)
            : base(message)
        {
        }
    }
}
