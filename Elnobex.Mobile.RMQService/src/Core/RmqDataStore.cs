/*
 * Keeps the queue of outgoing RMQ messages in a Couchbase store and raises a count event after
 * each change. Every read and write runs under one static lock that all instances share, so
 * picking an id and saving the message happen as one step. Add, Clear, Remove and
 * DeleteMessageById change the store inside the lock, then read the new count in a second locked
 * call and raise the event outside the lock. GetNext and GetAllMessages sort by the numeric ids
 * that GetNextMessageId hands out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService.Core;

namespace Elnobex.Mobile.RMQService.Core
{
    public class RmqDataStore : IRmqData
    {
        /// <summary>
        /// Static, so a handler added through any instance hears the changes made by every
        /// instance. The sender is always null.
        /// </summary>
        private static event EventHandler<CountChangedEventArgs> CountChangedEvent;

        private static readonly object LockObject = new object();
        private readonly ICouchbaseDataService _couchbaseDataService;
        private readonly ILogger _logger;
        /// <summary>
        /// Raised on each use to the highest stored id, so numbering continues after a restart and
        /// past the ids that other instances stored.
        /// </summary>
        private int _nextId;

        public RmqDataStore(ICouchbaseDataService couchbaseDataService, ILogger logger)
        {
            _couchbaseDataService = couchbaseDataService;
            _logger = logger;
        }

        public void Add(IRmqMessage rmqMessage)
        {
            // GetNextMessageId takes the same lock again. Monitor locks are reentrant on one
            // thread, so this does not block. The cast throws for any IRmqMessage that is not an
            // RmqMessage.
            Synchronized(() =>
            {
                rmqMessage.Id = GetNextMessageId();
                rmqMessage.Key = RmqMessage.KeyForId(rmqMessage.Id);
                _couchbaseDataService.Save((RmqMessage)rmqMessage);
            });

            // Raised only when the save did not throw. The count is read after the lock is
            // released, so it can already include other threads' changes.
            RaiseCountChangedEvent(Count());
        }

        public void Clear()
        {
            Synchronized(() => { _couchbaseDataService.PurgeAll<RmqMessage>(); });

            RaiseCountChangedEvent(Count());
        }

        public int Count()
        {
            return Synchronized(() => { return _couchbaseDataService.Count<RmqMessage>(); });
        }

        public void AddCountChangedEventHandler(EventHandler<CountChangedEventArgs> eventHandler)
        {
            CountChangedEvent += eventHandler;
        }

        public IRmqMessage GetNext()
        {
            // The oldest message first: ids are numbers, so "9" comes before "10".
            return Synchronized(() => (_couchbaseDataService.GetNext<RmqMessage>()
                .OrderBy(m => QueueOrder(m))
                .FirstOrDefault()));
        }

        public bool IsEmpty()
        {
            return Synchronized(() => { return !_couchbaseDataService.GetAll<RmqMessage>().Any(); });
        }

        public void Remove(IRmqMessage rmqMessage)
        {
            Synchronized(() =>
            {
                // Only an ArgumentNullException is logged here. Every failure is rethrown, so the
                // count event is skipped.
                try
                {
                    _couchbaseDataService.Purge(rmqMessage.Key);
                }
                catch (ArgumentNullException ex)
                {
                    _logger.LogException(LogLevel.Error, ex);
                    throw;
                }
            });

            RaiseCountChangedEvent(Count());
        }

        public IList<IRmqMessage> GetAllMessages()
        {
            // Same ordering as GetNext; the list is a snapshot taken under the lock.
            return Synchronized(() => _couchbaseDataService.GetAll<RmqMessage>().OrderBy(m => QueueOrder(m)).ToList<IRmqMessage>());
        }

        public void DeleteMessageById(string messageId)
        {
            Synchronized(() =>
            {
                try
                {
                    _logger.LogMessage(LogLevel.Information,
                        "RmqDataStore-DeleteMessageById: Processing request to delete message for MessageId: " + messageId);

                    var message = _couchbaseDataService.Get<RmqMessage>(RmqMessage.KeyForId(messageId));

                    // A missing id is not an error. It is only logged, and the count event still
                    // fires afterwards.
                    if (message != null)
                    {
                        _couchbaseDataService.Purge(message.Key);
                        _logger.LogMessage(LogLevel.Information,
                            "RmqDataStore-DeleteMessageById: Message with MessageId: " + messageId +
                            " deleted successfully.");
                    }
                    else
                    {
                        _logger.LogMessage(LogLevel.Information,
                            "RmqDataStore-DeleteMessageById: Message with MessageId: " + messageId +
                            " does not exist in queue.");
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogException(LogLevel.Error, ex);
                    throw;
                }
            });
            RaiseCountChangedEvent(Count());
        }

        /// <summary>
        /// Ids that are not numbers sort as 0, before every numbered message. For example, ids
        /// "10", "x" and "9" come out as "x", "9", "10".
        /// </summary>
        private static int QueueOrder(RmqMessage message) => int.TryParse(message.Id, out var id) ? id : 0;

        private string GetNextMessageId()
        {
            lock (LockObject)
            {
                // Read on every call, so an id that another instance stored is never given again;
                // the counter itself is never lowered.
                var messages = _couchbaseDataService.GetAll<RmqMessage>().ToList();

                var messageIds = new List<int>();
                foreach (var message in messages)
                {
                    messageIds.Add(int.TryParse(message.Id, out var id) ? id : 0);
                }

                // For example, stored ids "3" and "7" with _nextId at 5 give 7, so "8" is
                // returned. An empty store leaves _nextId as it is, so a new instance starts at
                // "1".
                _nextId = Math.Max(_nextId, messageIds.OrderByDescending(m => m).FirstOrDefault());

                return (++_nextId).ToString();
            }
        }

        /// <summary>
        /// Both overloads take the static LockObject, the same lock that GetNextMessageId uses.
        /// </summary>
        private TResult Synchronized<TResult>(Func<TResult> action)
        {
            lock (LockObject)
            {
                return action.Invoke();
            }
        }

        private void Synchronized(Action action)
        {
            lock (LockObject)
            {
                action.Invoke();
            }
        }

        protected virtual void RaiseCountChangedEvent(int newCount)
        {
            CountChangedEvent?.Invoke(null, new CountChangedEventArgs(newCount));
        }
    }
}
