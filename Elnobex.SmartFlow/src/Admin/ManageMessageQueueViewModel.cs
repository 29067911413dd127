/*
 * Admin view model that lists queued outgoing messages and lets the user delete one. The
 * constructor loads a snapshot of every message from the queue service into Messages. The delete
 * command asks for confirmation, then removes the message from the list and the service, logs its
 * details and sends device logs. It finally reloads Messages from the service and raises a
 * property change, so the bound list matches the stored queue.
 */
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.SmartFlow.Services;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Admin
{
    public class ManageMessageQueueViewModel : ViewModelBase
    {
        private readonly IRmqService _rmqService;
        private readonly IDeviceLogsService _deviceLogsService;

        /// <summary>
        /// Replaced wholesale after each delete, so bindings rely on the OnPropertyChanged raised
        /// with that swap.
        /// </summary>
        public ObservableCollection<IRmqMessage> Messages { get; set; }

        public ICommand DeleteMessageFromQueueCommand { get; }

        public ManageMessageQueueViewModel(ViewModelParameter parms, IRmqService rmqService, 
            IDeviceLogsService deviceLogsService) : base(parms)
        {
            Logger.LogMessage(LogLevel.Debug, "ManageMessageQueueViewModel.Constructor");

            Title = Strings.ManageQueue;

            _rmqService = rmqService;
            _deviceLogsService = deviceLogsService;

            // The command parameter is the tapped message; the handler catches its own exceptions.
            DeleteMessageFromQueueCommand = new Command<IRmqMessage>(async (rmqMessage) => await ExecuteDeleteMessageFromQueueCommand(rmqMessage));

            Messages = new ObservableCollection<IRmqMessage>(_rmqService.GetAllMessages());
        }

        private async Task ExecuteDeleteMessageFromQueueCommand(IRmqMessage rmqMessage)
        {
            // Declining returns without touching IsBusy or the queue.
            var confirm = await AlertService.DisplayYesNoAlert(Strings.Confirm, Strings.RemoveMessageFromQueueConfirmation);
            if (confirm)
            {
                IsBusy = true;
                try
                {
                    // Removing locally first hides the row at once; the reload in finally resyncs
                    // the list even if the service delete throws.
                    Messages.Remove(rmqMessage);
                    // Fields are copied before deletion so the log text can still be built once
                    // the message is gone from the service.
                    var id = rmqMessage.Id;
                    var url = rmqMessage.Url;
                    var content = rmqMessage.Content;
                    var method = rmqMessage.Method;
                    var description = "Message manually removed from message queue";


                    _rmqService.DeleteMessageById(rmqMessage.Id);
                    var messageInfo = new StringBuilder();
                    messageInfo.AppendLine($"{description}\n");
                    messageInfo.AppendLine("  Message Details:");
                    messageInfo.AppendLine($"    MessageId: {id}");
                    messageInfo.AppendLine($"    Method: {method}");
                    messageInfo.AppendLine($"    Url: {url}");

                    // Null content adds no Content line; otherwise the bytes are decoded to text
                    // through HttpContent.
                    if (content != null)
                    {
                        using (var byteArrayContent = new ByteArrayContent(content))
                        {
                            var contentStr = await byteArrayContent.ReadAsStringAsync();
                            messageInfo.AppendLine($"    Content: {contentStr}");
                        }
                    }
                    Logger.LogMessage(LogLevel.Debug, messageInfo.ToString());
                    // Only the short description is passed here, not the detailed message text.
                    await _deviceLogsService.SendDeviceLogs(
                        description);
                }
                catch (System.Exception xx)
                {
                    Logger.LogException(LogLevel.Error, xx);
                }
                finally
                {
                    try
                    {
                        // The inner try stops a reload failure from escaping the finally block.
                        Messages = new ObservableCollection<IRmqMessage>(_rmqService.GetAllMessages());
                        OnPropertyChanged(nameof(Messages));
                    }
                    catch (System.Exception xx)
                    {
                        Logger.LogException(LogLevel.Error, xx);
                    }
                }
                // Reached whenever the user confirmed, because both catch blocks swallow
                // exceptions.
                IsBusy = false;
            }
            
        }
    }
}
