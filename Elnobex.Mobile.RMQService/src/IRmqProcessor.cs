/*
 * Contract for a processor that runs through Process with a cancellation token and can be notified
 * and stopped. It raises events for state changes and for unexpected responses.
 */
using System;
using System.Threading;
using Elnobex.Mobile.RMQService.Core;

namespace Elnobex.Mobile.RMQService
{
    public interface IRmqProcessor
    {
        RmqProcessorState State { get; set; }
        void Notify();
        event EventHandler<UnexpectedResponseEventArgs> UnexpectedResponseEvent;
        event EventHandler<RmqProcessorStateChangedEventArgs> RmqProcessorStateChangedEvent;
        void Process(CancellationToken cancellationToken);
        void Stop();
    }
}
