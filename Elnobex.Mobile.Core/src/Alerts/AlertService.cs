/*
 * Shows modal alerts on the application's navigation page and logs each one at Info level before
 * showing it. Every call reads IApplication.NavigationPage afresh through GetNavigationPage, so an
 * alert goes to whichever navigation page the application exposes at that moment. Captions for OK,
 * Yes and No come from the Strings resources, and each returned Task completes only when the
 * page's own alert task does.
 */
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.Resources;
using Elnobex.Mobile.Logging;
using System.Threading.Tasks;

namespace Elnobex.Mobile.Core.Alerts
{
    public class AlertService : IAlertService
    {
        private readonly ILogger _logger;
        private readonly IApplication _application;

        public AlertService(ILogger logger, IApplication application)
        {
            _logger = logger;
            _application = application;
        }

        public async Task DisplayOKAlert(string title, string message)
        {
            // Title and message are written into the log exactly as given, before the alert
            // appears.
            _logger.LogMessage(LogLevel.Info, $"Displaying OK Alert, title={title}, message={message}");

            await GetNavigationPage().DisplayAlert(title, message, Strings.OK);
        }

        public async Task<bool> DisplayYesNoAlert(string title, string message)
        {
            _logger.LogMessage(LogLevel.Info, $"Displaying YesNo Alert, title={title}, message={message}");

            return await GetNavigationPage().DisplayAlert(title, message, Strings.Yes, Strings.No);
        }

        public async Task<bool> DisplayAreYouSureAlert(string title)
        {
            _logger.LogMessage(LogLevel.Info, $"Displaying AreYouSure Alert, title={title}");

            // Goes through DisplayYesNoAlert, so this alert writes two log entries and uses the
            // Yes and No captions.
            return await DisplayYesNoAlert(title, Strings.AreYouSure);
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            // Unlike the other alerts, only the title is logged here, not the message.
            _logger.LogMessage(LogLevel.Info, $"Displaying DisplayAlert, title={title}");

            return await GetNavigationPage().DisplayAlert(title, message, accept, cancel);
        }

        private INavigationPage GetNavigationPage()
        {
            return _application.NavigationPage;
        }
    }
}
