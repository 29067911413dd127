using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.Mobile.RMQService.HttpClient;
using Elnobex.Mobile.RMQService.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Elnobex.Mobile.RMQService.Android.RmqProcessorAndroidImp))]

namespace Elnobex.Mobile.RMQService.Android
{
    /// <summary>
    /// Android implementation of <see cref="AbstractRmqProcessor"/>
    /// </summary>
    public class RmqProcessorAndroidImp : AbstractRmqProcessor
    {
        /// <summary>
        /// Default constructor that uses given helper objects
        /// </summary>
        public RmqProcessorAndroidImp()
            : base(
                IoC.ServiceLocator.Resolve<IRmqData>(), IoC.ServiceLocator.Resolve<ILogger>(),
                IoC.ServiceLocator.Resolve<IHttpClientProvider>(), IoC.ServiceLocator.Resolve<IArchiveService>())
        {
        }

        /// <summary>
        /// The app binds another provider when its active system changes; each message goes through
        /// the one bound now.
        /// </summary>
        protected override IHttpClientProvider HttpClientProvider => IoC.ServiceLocator.Resolve<IHttpClientProvider>();

        /// <summary>
        /// Android imposes no OS background time budget here, so processing is reported as never
        /// running out of time.
        /// </summary>
        public override double GetOsTimeRemainingSeconds()
        {
            return double.MaxValue;
        }
    }
}
