using System;
using Xamarin.Forms;

namespace Elnobex.Mobile.Payment
{
    /// <summary>
    /// A web view that also reports SSL errors, which the platform renderer raises through
    /// SendSslError.
    /// </summary>
    public class ExtendedWebView : WebView
    {
        public event EventHandler<SslErrorEventArgs> SslError;

        public void SendSslError(string url, string primaryError)
        {
            SslError?.Invoke(this, new SslErrorEventArgs(url, primaryError));
        }
    }

    public class SslErrorEventArgs : EventArgs
    {
        public SslErrorEventArgs(string url, string primaryError)
        {
            Url = url;
            PrimaryError = primaryError;
        }

        public string Url { get; }
        public string PrimaryError { get; }
    }
}
