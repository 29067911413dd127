/*
 * Puts a service front on the stored message queue. Queuing a message stores it and at once asks
 * the subclass to start background processing. The store's count changes are re-raised as
 * CountChangedEvent. Subclasses decide how background processing starts and stops; Stop and
 * DeleteMessageById both go through StopProcessingInBackground. OnUnexpectedResponseEvent lets
 * subclasses pass a processor's failure events on to this service's listeners.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Elnobex.Mobile.Logging;

namespace Elnobex.Mobile.RMQService.Core
{
    public abstract class AbstractRmqService : IRmqService
    {
        private readonly Guid _guid;
        private readonly IRmqData _rmqData;
        protected readonly ILogger Logger;
        private readonly object _lockObject;

        #region Constructors

        protected AbstractRmqService(
            IRmqData rmqData,
            ILogger logger)
        {
            _rmqData = rmqData;
            // Subscribing here means every count change in the store, from any caller, is
            // re-raised by this service.
            _rmqData.AddCountChangedEventHandler(OnCountChangedEvent);
            Logger = logger;

            _lockObject = new object();
            _guid = Guid.NewGuid();
        }

        #endregion

        #region IRmqService

        public Guid Guid => _guid;

        public int Count => _rmqData.Count();

        /// <summary>
        /// Starts background processing of whatever the store already holds, without adding
        /// anything.
        /// </summary>
        public void Process()
        {
            Logger.LogMessage(LogLevel.Inform, $@"AbstractRmqService, Process(); Count: {Count}");

            ProcessInBackground();
        }

        public void QueueMessage(IRmqMessage rmqMessage)
        {
            Logger.LogMessage(LogLevel.Inform, $@"AbstractRmqService, QueueMessage(); msg: {rmqMessage}");

            // The lock puts concurrent QueueMessage calls in order, for both the add and the
            // processing start; other members do not take it.
            System.Threading.Monitor.Enter(_lockObject);
            try
            {
                // add the message to the queue
                _rmqData.Add(rmqMessage);

                //process the queue (background thread, so UI update immediately)
                ProcessInBackground();
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Error, exception);
                // Rethrown unchanged; if ProcessInBackground failed, the message has already been
                // stored.
                throw;
            }
            finally
            {
                System.Threading.Monitor.Exit(_lockObject);
            }
        }

        public abstract void ProcessInBackground();

        public abstract void StopProcessingInBackground();

        public void Stop()
        {
            StopProcessingInBackground();
        }
        
        public IList<IRmqMessage> GetAllMessages()
        {
            return _rmqData.GetAllMessages();
        }

        public void DeleteMessageById(string messageId)
        {
            try
            {
                // Processing is stopped before the deletion and is not restarted here.
                Stop();
                _rmqData.DeleteMessageById(messageId);
            }
            catch (Exception exception)
            {
                Logger.LogException(LogLevel.Error, exception);
                throw;
            }
        }

        public event EventHandler<CountChangedEventArgs> CountChangedEvent;

        public event EventHandler<UnexpectedResponseEventArgs> UnexpectedResponseEvent;

        #endregion IRmqService

        #region Event handlers

        protected void OnUnexpectedResponseEvent(object sender, UnexpectedResponseEventArgs e)
        {
            // A null Response means the failure was an exception, so the exception overload is
            // raised; otherwise the response overload is.
            if (e.Response == null)
            {
                RaiseUnexpectedResponseEvent(e.Message, e.Exception);
            }
            else
            {
                RaiseUnexpectedResponseEvent(e.Message, e.Response);
            }
        }

        protected void OnCountChangedEvent(object sender, CountChangedEventArgs e)
        {
            RaiseCountChangedEvent(e.Count);
        }

        #endregion Event handlers

        #region Event raisers

        protected virtual void RaiseCountChangedEvent(int newCount)
        {
            CountChangedEvent?.Invoke(this, new CountChangedEventArgs(newCount));
        }

        public virtual void RaiseUnexpectedResponseEvent(IRmqMessage rmqMessage, HttpResponseMessage httpResponseMessage)
        {
            UnexpectedResponseEvent?.Invoke(this, new UnexpectedResponseEventArgs(rmqMessage, httpResponseMessage));
        }

        public virtual void RaiseUnexpectedResponseEvent(IRmqMessage rmqMessage, Exception exception)
        {
            UnexpectedResponseEvent?.Invoke(this, new UnexpectedResponseEventArgs(rmqMessage, exception));
        }
        #endregion Event raisers
    }

    /// <summary>
    /// Carries the store's new message count.
    /// </summary>
    public class CountChangedEventArgs
    {
        public int Count { get; }

        public CountChangedEventArgs(int count)
        {
            Count = count;
        }
    }
}
