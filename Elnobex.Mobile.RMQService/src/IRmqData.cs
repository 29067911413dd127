using System;
using System.Collections.Generic;
using Elnobex.Mobile.RMQService.Core;

namespace Elnobex.Mobile.RMQService
{
    public interface IRmqData
    {
        /// <summary>
        /// Assigns the message its id and key before storing it.
        /// </summary>
        void Add(IRmqMessage rmqMessage);

        /// <summary>
        ///     Removes all the RMQ messages from the store
        /// </summary>
        void Clear();

        /// <summary>
        ///     Returns the number of RMQ messages stored
        /// </summary>
        int Count();

        /// <summary>
        /// Returns null when the store is empty.
        /// </summary>
        IRmqMessage GetNext();
        bool IsEmpty();
        void Remove(IRmqMessage rmqMessage);
        IList<IRmqMessage> GetAllMessages();
        /// <summary>
        /// Deleting an id that is not stored is logged, not an error.
        /// </summary>
        void DeleteMessageById(string messageId);

        void AddCountChangedEventHandler(EventHandler<CountChangedEventArgs> eventHandler);
    }
}
