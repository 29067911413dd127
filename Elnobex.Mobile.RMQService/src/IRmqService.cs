using System;
using System.Collections.Generic;
using Elnobex.Mobile.RMQService.Core;

namespace Elnobex.Mobile.RMQService
{
    public interface IRmqService
    {
        /// <summary>
        /// Identifies this service instance.
        /// </summary>
        Guid Guid { get; }
        int Count { get; }

        /// <summary>
        ///     Notifies the RMQ processor that a new message has been queued and it should
        ///     to process the queue.
        /// </summary>
        void Process();

        /// <summary>
        ///     Queues the specified message in the queue.
        /// </summary>
        /// <param name="rmqMessage">The message to be queued.</param>
        void QueueMessage(IRmqMessage rmqMessage);

        void Stop();
        IList<IRmqMessage> GetAllMessages();
        /// <summary>
        /// A missing id is only logged.
        /// </summary>
        void DeleteMessageById(string messageId);
        /// <summary>
        /// Raised after every add, remove, delete or clear with the new total.
        /// </summary>
        event EventHandler<CountChangedEventArgs> CountChangedEvent;
        /// <summary>
        /// Raised when a reply fails validation or the send throws.
        /// </summary>
        event EventHandler<UnexpectedResponseEventArgs> UnexpectedResponseEvent;
    }
}
