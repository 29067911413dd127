using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService.Core;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.RMQService.Android.RmqServiceAndroidImp))]

namespace Elnobex.Mobile.RMQService.Android
{
    /// <summary>
    /// Android side of functions that allows RMQ processing in background
    /// </summary>
    public class RmqServiceAndroidImp : AbstractRmqService
    {
        /// <summary>
        /// Resolved once in the constructor; subscriptions below are made on this same instance.
        /// </summary>
        private readonly IRmqProcessor _rmqProcessor;

        /// <summary>
        /// The Xamarin Forms side RMQ Service
        /// </summary>
        public AndroidRmqService Service { get; set; }

        public RmqServiceAndroidImp()
            : base(IoC.ServiceLocator.Resolve<IRmqData>(), IoC.ServiceLocator.Resolve<ILogger>())
        {
            _rmqProcessor = IoC.ServiceLocator.Resolve<IRmqProcessor>();
        }

        /// <summary>
        /// Start the service
        /// </summary>
        public override void ProcessInBackground()
        {
            // Removing before adding keeps exactly one subscription when this is called
            // repeatedly, so each unexpected response is handled once.
            _rmqProcessor.UnexpectedResponseEvent -= base.OnUnexpectedResponseEvent;
            _rmqProcessor.UnexpectedResponseEvent += base.OnUnexpectedResponseEvent;

            // Does nothing until the bound service has connected and set Service.
            Service?.ProcessInBackground();
        }

        /// <summary>
        /// Stop the service
        /// </summary>
        public override void StopProcessingInBackground()
        {
            // Stops the bound service first, then drops the handler; if Service is null only the
            // unsubscribe happens.
            Service?.StopProcessingInBackground();
            _rmqProcessor.UnexpectedResponseEvent -= base.OnUnexpectedResponseEvent;
        }
    }
}
