/*
 * Collects a problem description and uploads the device logs with it through the device logs
 * service. The send command rejects descriptions of fewer than three words, then sends and pops
 * the page. Sending times the upload and shows a success alert. On any failure it logs the error
 * and offers to resend, repeating until a send succeeds or the user cancels.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Services;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SendDeviceLogsViewModel : ViewModelBase
    {
        private readonly IDeviceLogsService _deviceLogsService;

        public SendDeviceLogsViewModel(ViewModelParameter parms, IDeviceLogsService deviceLogsService) : base(parms)
        {
            Title = Strings.TitleSendLogs;
            _deviceLogsService = deviceLogsService;

            // The command can run only while not busy.
            SendDeviceLogsCommand = new Command(async () =>
            {                
                // Example: "app froze" has two words and is rejected; "scanner stops after login"
                // has four and passes.
                if (string.IsNullOrEmpty(ProblemDescription) || ProblemDescription.Trim().Length == 0 ||
                    GetProblemDescriptionWordsCount() < 3)
                {
                    await AlertService.DisplayOKAlert(Strings.InvalidDescription, Strings.ErrorSendLogsDescriptionEmptyOrInvalid);
                    return;
                }                    

                // The page is popped after SendDeviceLogs returns, whether the send succeeded or
                // the user cancelled a retry.
                await SendDeviceLogs();

                await NavigationService.Pop();
            },
            () => IsNotBusy);
        }

        /// <summary>
        /// Words are split on spaces only, so text separated by tabs or line breaks but no space
        /// counts as one word; runs of spaces count as a single gap.
        /// </summary>
        private int GetProblemDescriptionWordsCount()
        {
            var words = new List<string>();

            if (ProblemDescription == null) 
                return 0;

            words.AddRange(ProblemDescription.Trim().Split(new [] { " " }, StringSplitOptions.RemoveEmptyEntries));

            return words.Count;
        }

        public string ProblemDescription { get; set; }
        public ICommand SendDeviceLogsCommand { get; set; }

        private async Task SendDeviceLogs()
        {
            var resend = false;

            try
            {
                IsBusy = true;

                var eventId = Logger.StartTimedEvent();

                await _deviceLogsService.SendDeviceLogs(ProblemDescription);

                Logger.CompleteTimedEvent(eventId, "Processing", new Dictionary<string, object> { { "Method", "SendDeviceLogsViewModel.SendDeviceLogs" } });

                // IsBusy is cleared before each alert, both here and in every catch, so no alert
                // is shown while busy.
                IsBusy = false;

                await AlertService.DisplayOKAlert(Strings.TitleSendLogs, Strings.SendDeviceLogsSuccessResponse);
            }
            catch (UnsuccessfulResponseException ex)
            {
                Logger.LogMessage(Mobile.Logging.LogLevel.Error, $"{nameof(SendDeviceLogs)}() - {ex}");
                IsBusy = false;
                resend = await AlertService.DisplayAlert(Strings.TitleSendLogs, ex.Message, Strings.Resend, Strings.Cancel);
            }
            catch (NoConnectionException ex)
            {
                Logger.LogMessage(Mobile.Logging.LogLevel.Error, $"{nameof(SendDeviceLogs)}() - {ex}");
                IsBusy = false;
                resend = await AlertService.DisplayAlert(Strings.TitleSendLogs, Strings.ConnectionError, Strings.Resend, Strings.Cancel);
            }
            catch (Exception ex)
            {
                Logger.LogMessage(Mobile.Logging.LogLevel.Error, $"{nameof(SendDeviceLogs)}() - {ex}");
                IsBusy = false;
                resend = await AlertService.DisplayAlert(Strings.TitleSendLogs, Strings.ErrorFailedToSendDeviceLogs, Strings.Resend, Strings.Cancel);
            }
            finally
            {
                // Resend calls this method again from the finally block, so retries nest until one
                // succeeds or the user picks Cancel.
                if (resend)
                {
                    await SendDeviceLogs();
                }
            }
        }
    }
}
