/*
 * Copies the method, URL and body of a request description into an RmqMessage, tags it with a
 * fixed validator class name and an optional event name, and passes it to the RMQ service. The
 * typed success and failure parameters shape nothing in the message.
 */
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.RequestMeta.Clients.HttpClient.Extensions;
using Elnobex.RequestMeta.Core;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    /// <summary>
    /// Turns a request description into a queued message for later delivery instead of sending it
    /// now.
    /// </summary>
    public class QueueMessageSender : IQueueMessageSender
    {
        /// <summary>
        /// Every queued message carries this validator as a class name in text, not as an object.
        /// </summary>
        private const string DefaultSuccessValidatorClassName = "Elnobex.Mobile.RMQService.Core.RmqResponseMessageValidator";
        private readonly IRmqService _rmqService;
        private readonly ILogger _logger;

        public QueueMessageSender(IRmqService rmqService, ILogger logger)
        {
            _rmqService = rmqService;
            _logger = logger;
        }

        public async Task QueueRequest<TSuccessObject, TUnsuccessfulObject>(IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta, string eventName = null, bool raiseEvent = true)
        {
            _logger.LogMessage(LogLevel.Debug, $"{nameof(QueueRequest)} - {requestMeta.Method}, {requestMeta.Url}");
            
            // The body is read fully into bytes here, so a request with null content is queued
            // with null content.
            var rmqMessage= new RmqMessage()
            {
                Method = requestMeta.Method.ToHttpMethod(),
                Url = requestMeta.Url,
                Content = requestMeta.Content == null ? null : await requestMeta.Content.ReadAsByteArrayAsync(),
                SuccessValidatorClassName = DefaultSuccessValidatorClassName
            };
            
            // The event name is only attached when telemetry is wanted and a name is present.
            if (raiseEvent && !string.IsNullOrWhiteSpace(eventName))
            {
                rmqMessage.EventName = eventName;
            }

            // Nothing here waits for delivery or a response.
            _rmqService.QueueMessage(rmqMessage);
        }
    }
}
