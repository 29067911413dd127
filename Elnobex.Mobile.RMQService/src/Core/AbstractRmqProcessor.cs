/*
 * Drains a stored message queue by sending each message as an HTTP request; AbstractRmqProcessor
 * runs the loop and DelayPatternState supplies growing back-off waits after failures. Process
 * marks the processor Busy and then loops: it fetches the next stored message and removes it on
 * success or on a 400 response (archiving it first). Any other outcome keeps the message, raises
 * UnexpectedResponseEvent and waits. The loop ends when the queue is empty, when Stop or the token
 * asks it to, or when the platform reports under five seconds left after a success. One lock
 * guards the state field, the stop flag and creation of the delay token source; Stop and Notify
 * end a pending wait by cancelling that source.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService.HttpClient;
using Elnobex.Mobile.RMQService.Services;
using Plugin.Connectivity;

namespace Elnobex.Mobile.RMQService.Core
{
    public abstract class AbstractRmqProcessor : IRmqProcessor
    {
        /// <summary>
        /// Read and written only through Synchronized via State; setting State also logs and raises
        /// RmqProcessorStateChangedEvent.
        /// </summary>
        private RmqProcessorState _rmqProcessorState;

        private readonly IRmqData _rmqData;
        protected readonly ILogger Logger;
        private readonly IArchiveService _archiveService;
        private readonly IHttpClientProvider _httpClientProvider;
        /// <summary>
        /// Shared back-off position. Each failed send advances it; a successful send, Notify and an
        /// interrupted wait reset it.
        /// </summary>
        private readonly DelayPatternState _delayPatternState;

        /// <summary>
        /// Non-null only while DelayProcessing waits; Stop and Notify cancel it to wake the loop
        /// early.
        /// </summary>
        private CancellationTokenSource _delayCancellationTokenSource;
        /// <summary>
        /// Set by Stop and cleared at the start of Process; checked under the lock on each loop
        /// pass and when a delay starts.
        /// </summary>
        private bool _shouldStop;

        /// <summary>
        /// Run time the platform still allows, in seconds; checked against 5.0 after each
        /// successful send to decide whether to end the run.
        /// </summary>
        public abstract double GetOsTimeRemainingSeconds();

        #region Constructors

        private readonly object _lockObject = new object();

        protected AbstractRmqProcessor(
            IRmqData rmqData,
            ILogger logger,
            IHttpClientProvider httpClientProvider,
            IArchiveService archiveService)
        {
            _rmqProcessorState = RmqProcessorState.None;
            _rmqData = rmqData;
            _archiveService = archiveService;
            _httpClientProvider = httpClientProvider;
            Logger = logger;
            _delayPatternState = new DelayPatternState();
            _delayCancellationTokenSource = null;
        }

        #endregion Constructors

        /// <summary>
        /// The provider that each message is sent through.
        /// </summary>
        protected virtual IHttpClientProvider HttpClientProvider => _httpClientProvider;


        #region IRmqProcessor

        /// <summary>
        /// Checked before each send; when offline ProcessMessage returns false, so the loop backs
        /// off and leaves the message untouched.
        /// </summary>
        public bool IsOnline => CrossConnectivity.Current.IsConnected;

        public event EventHandler<RmqProcessorStateChangedEventArgs> RmqProcessorStateChangedEvent;

        public RmqProcessorState State
        {
            get => Synchronized(() => _rmqProcessorState);
            // Handlers are invoked after the lock is released, on whichever thread set the state.
            set
            {
                Synchronized(() => _rmqProcessorState = value);
                Logger.LogMessage(LogLevel.Inform, $"State={State}");

                RmqProcessorStateChangedEvent?.Invoke(this, new RmqProcessorStateChangedEventArgs(State));
            }
        }

        /// <summary>
        /// Requests the currently pending delay to be ended. 
        /// </summary>
        public void Notify()
        {
            Logger.LogMessage(LogLevel.Inform, "Notify; Requesting for Cancellation.");
            // Cancelling wakes DelayProcessing at once. Resetting means the next failure waits
            // from the first entry (6 s) again.
            _delayCancellationTokenSource?.Cancel();
            _delayPatternState.Reset();
        }

        /// <summary>
        /// Runs synchronously on the caller's thread until the loop exits; exceptions from the loop
        /// are logged, not rethrown, and State is then set to Stopped.
        /// </summary>
        public void Process(CancellationToken cancellationToken)
        {
            Logger.LogMessage(LogLevel.Inform, "Process");

            try
            {
                State = RmqProcessorState.Busy;
                // Clears a stop left over from an earlier run so this call can loop.
                Synchronized(() => _shouldStop = false);
                ProcessMessages(cancellationToken);
            }
            catch (Exception exception)
            {
                Logger.LogMessage(LogLevel.Inform, $"Process; failed with: {exception}, remaining messages: {_rmqData.Count()}");
            }
            State = RmqProcessorState.Stopped;
        }

        private void ProcessMessages(CancellationToken cancellationToken)
        {
            Logger.LogMessage(LogLevel.Inform, "ProcessMessages");

            while (!Synchronized(() => _shouldStop))
            {
                Logger.LogMessage(LogLevel.Inform, "ProcessMessages; starting to process messages...");
                // A message leaves the store only through ProcessMessage, on success or a 400; a
                // null result means nothing is left and ends the run.
                var message = _rmqData.GetNext();
                if (message == null)
                {
                    Logger.LogMessage(LogLevel.Inform, "ProcessMessages; next message was null");
                    return;
                }

                Logger.LogMessage(LogLevel.Inform, $"ProcessMessages; message: {message}, Remaining: {_rmqData.Count()}");

                // Checked after fetching, so a Stop that lands after the flag check still prevents
                // another send.
                if (State == RmqProcessorState.Stopping)
                {
                    Logger.LogMessage(LogLevel.Inform, $"ProcessMessages; Stopping... Remaining: {_rmqData.Count()}");
                    return;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    // Going through Stop sets State to Stopping and the flag before Process sets
                    // Stopped.
                    Stop();
                    Logger.LogMessage(LogLevel.Inform, $"ProcessMessages; Cancellation requested via token... Remaining: {_rmqData.Count()}");
                    return;
                }
                // After a success the loop fetches again with no wait unless run time is short;
                // after a failure it waits the next back-off step, then fetches again.
                if (ProcessMessage(message))
                {
                    if (InsufficientProcessingTimeAvailable())
                    {
                        Logger.LogMessage(LogLevel.Inform, "ProcessMessages; insufficient time available");
                        return;
                    }
                    continue;
                }

                DelayProcessing(cancellationToken);
            }
        }

        /// <summary>
        /// Resets the back-off because a success means the next failure should start from the
        /// shortest wait.
        /// </summary>
        private bool InsufficientProcessingTimeAvailable()
        {
            // Reset the wait pattern
            _delayPatternState.Reset();

            var remainingTime = GetOsTimeRemainingSeconds();
            Logger.LogMessage(LogLevel.Inform, $"ProcessMessages; remainingTime: {remainingTime}m");

            // E.g. a return of 4.2 ends the run, while 5.0 lets it continue.
            if (remainingTime < 5.0d)
            {
                Logger.LogMessage(LogLevel.Inform, $"ProcessMessages; Ending as not much task time remaining, remainingTime: {remainingTime}");
            }

            return remainingTime < 5.0d;
        }

        /// <summary>
        /// Waits the next back-off step. The wait ends early if Stop or Notify cancels the delay
        /// source, or if the caller's token is cancelled. State is Idle during the wait and Busy
        /// afterwards.
        /// </summary>
        private void DelayProcessing(CancellationToken cancellationToken)
        {
            Synchronized(() =>
            {
                _delayCancellationTokenSource = new CancellationTokenSource();
                // A Stop that came before this source existed has already set the flag; cancelling
                // here keeps the wait from running its full length.
                if (_shouldStop)
                {
                    _delayCancellationTokenSource.Cancel();
                }
            });

            // From a reset pattern, successive failures wait 6000, 6000, 12000, 20000 ms and so
            // on. From the tenth failure on, every wait is 150000 ms.
            var delay = _delayPatternState.NextInMs();
            Logger.LogMessage(LogLevel.Inform, $"ProcessMessages; Delaying for: {delay}ms");
            var delayTask = Task.Delay(delay, _delayCancellationTokenSource.Token);

            try
            {
                State = RmqProcessorState.Idle;
                // Wait throws OperationCanceledException when the caller's token is cancelled, and
                // AggregateException when the delay task is cancelled; the catch handles both.
                delayTask.Wait(cancellationToken);
                Logger.LogMessage(LogLevel.Inform, "ProcessMessages; Delay finished.");
            }
            catch (Exception exception)
            {
                // Cancellation exceptions are swallowed for the moment, as we rely on Notify to disturb the delay
                Logger.LogMessage(LogLevel.Inform, $"ProcessMessages; Delay exception: {exception}");
                // After an interrupted wait the next failure starts the pattern over at 6 s.
                _delayPatternState.Reset();
            }
            finally
            {
                State = RmqProcessorState.Busy;
            }

            // Once the wait is over the source is disposed and cleared, so a later Stop or Notify
            // has nothing to cancel.
            _delayCancellationTokenSource.Dispose();
            _delayCancellationTokenSource = null;
        }

        /// <summary>
        /// Processes the given message
        /// </summary>
        /// <param name="message"></param>
        /// <returns>True, if processed. False otherwise.</returns>
        private bool ProcessMessage(IRmqMessage message)
        {
            // Offline counts as a failure, so the caller backs off; no event is raised and the
            // message is kept.
            if (!IsOnline)
            {
                return false;
            }

            Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; message: {message}");

            HttpResponseMessage httpResponseMessage;
            try
            {
                var httpRequestMessage = CreateRequestMessage(message);

                var client = HttpClientProvider.GetHttpClient();
                // Blocks the loop thread until the response arrives; the message's event name is
                // passed along with the request.
                httpResponseMessage = client.SendAsync(httpRequestMessage, message.EventName).GetAwaiter().GetResult();
                Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; response: {httpResponseMessage}");

                // check for success
                if (message.IsSuccessful(httpResponseMessage))
                {
                    Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; successful, message: {message}");

                    // Removal happens only after the message's own IsSuccessful check accepts the
                    // response.
                    _rmqData.Remove(message);
                    Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; removing message from queue: {message}");

                    return true;
                }
                Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; failed, message: {message}");

                // bad request - archive and remove from queue
                if (httpResponseMessage != null && httpResponseMessage?.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    // A 400 counts as a permanent rejection: the message is archived with the
                    // request's first Authorization value, then removed, and true lets the loop
                    // continue without back-off.
                    Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; archived, message: {message}");
                    // If the request has no Authorization header, GetValues throws, and the catch
                    // below treats that as a send failure that keeps the message.
                    var authToken = httpRequestMessage.Headers.GetValues("Authorization").ToList()[0];
                    _archiveService.ArchiveMessage(message, authToken);
                    Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; successfully archived message: {message}");
                    Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; removing message from queue: {message}");
                    _rmqData.Remove(message);
                    return true;
                }
            }
            catch (Exception exception)
            {
                // An exception from building, sending, archiving or removing leaves the message
                // stored; the event carries the exception and the loop backs off.
                Logger.LogMessage(LogLevel.Inform, "ProcessMessage; failed with " + exception.Message);
                Logger.LogException(LogLevel.Error, exception);
                RaiseUnexpectedResponseEvent(message, exception);
                // do nothing the message will be resent after a pause (this can be from timeout)
                return false;
            }

            // Reached for responses that are neither successful nor 400; the event carries the
            // response.
            Logger.LogMessage(LogLevel.Inform, $"ProcessMessage; raising unexpected response event");
            // unexpected error - the message stays in the queue
            RaiseUnexpectedResponseEvent(message, httpResponseMessage);
            return false;
        }

        /// <summary>
        /// Headers come only from the client's CreateRequestAsync; this method then sets the
        /// method, URL and body.
        /// </summary>
        private HttpRequestMessage CreateRequestMessage(IRmqMessage message)
        {
            Logger.LogMessage(LogLevel.Inform, $"CreateRequestMessage; creating message: {message}");

            // create a request message
            var httpClient = HttpClientProvider.GetHttpClient();
            var httpRequestMessage = httpClient.CreateRequestAsync().GetAwaiter().GetResult();
            httpRequestMessage.Method = message.Method;
            // new Uri throws for a relative or malformed Url; ProcessMessage catches this as a
            // send failure.
            httpRequestMessage.RequestUri = new Uri(message.Url);
            if (message.Content != null)
            {
                Logger.LogMessage(LogLevel.Inform, $"CreateRequestMessage; message has content: {System.Text.Encoding.UTF8.GetString(message.Content, 0, message.Content.Length)}");
                // The stored bytes are decoded as UTF-8 and sent again as a JSON string body.
                httpRequestMessage.Content = new StringContent(
                    System.Text.Encoding.UTF8.GetString(message.Content, 0, message.Content.Length), System.Text.Encoding.UTF8, "application/json");
            }

            return httpRequestMessage;
        }

        /// <summary>
        /// Sets Stopping first so the loop's State check sees it. Then, under the lock, it cancels
        /// any pending delay and sets the flag; the loop exits at its next check and Process sets
        /// Stopped.
        /// </summary>
        public void Stop()
        {
            State = RmqProcessorState.Stopping;
            Synchronized(() =>
            {
                _delayCancellationTokenSource?.Cancel();
                return _shouldStop = true;
            });
        }

        public event EventHandler<UnexpectedResponseEventArgs> UnexpectedResponseEvent;

        protected virtual void RaiseUnexpectedResponseEvent(IRmqMessage rmqMessage, HttpResponseMessage httpResponseMessage)
        {
            UnexpectedResponseEvent?.Invoke(this, new UnexpectedResponseEventArgs(rmqMessage, httpResponseMessage));
        }

        protected virtual void RaiseUnexpectedResponseEvent(IRmqMessage rmqMessage, Exception exception)
        {
            UnexpectedResponseEvent?.Invoke(this, new UnexpectedResponseEventArgs(rmqMessage, exception));
        }

        #endregion IRmqProcessor

        #region Helpers

        /// <summary>
        /// Both helpers release the lock in finally even if the action throws; Monitor lets the
        /// same thread enter again.
        /// </summary>
        private T Synchronized<T>(Func<T> action)
        {
            Monitor.Enter(_lockObject);
            try
            {
                return action.Invoke();
            }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }

        private void Synchronized(Action action)
        {
            Monitor.Enter(_lockObject);
            try
            {
                action.Invoke();
            }
            finally
            {
                Monitor.Exit(_lockObject);
            }
        }

        #endregion Helpers
    }

    /// <summary>
    /// Steps through a fixed table of seconds and stays on the last entry once reached; index -1
    /// means no step taken since the last reset.
    /// </summary>
    public class DelayPatternState
    {
        private readonly int[] _retryDelayPatternInSecs = {6, 6, 12, 20, 40, 60, 80, 110, 130, 150};

        public int NextInMs()
        {
            // Advances before reading, so after Reset the first call returns entry 0 (6000 ms);
            // from the tenth call on it keeps returning 150000 ms.
            if (_currentIndex < _retryDelayPatternInSecs.Length - 1)
            {
                _currentIndex++;
            }
            return _retryDelayPatternInSecs[_currentIndex] * 1000;
        }

        public void Reset()
        {
            _currentIndex = -1;
        }

        #region fields

        private int _currentIndex = -1;

        #endregion fields
    }
}
