namespace Elnobex.Mobile.Payment.ViewModels
{
    /// <summary>
    /// The address a plain web page shows, such as the data processing agreement.
    /// </summary>
    public class WebViewPageViewModel : ViewModelBase
    {
        public string Url { get; }

        public WebViewPageViewModel(string url)
        {
            Url = url;
        }
    }
}
