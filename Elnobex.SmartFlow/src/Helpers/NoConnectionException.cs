using System;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// Thrown when a call needs the network and the device has no connection.
    /// </summary>
    public class NoConnectionException : Exception
    {
        public NoConnectionException() : base("No network connectivity")
        {
        }
    }
}
