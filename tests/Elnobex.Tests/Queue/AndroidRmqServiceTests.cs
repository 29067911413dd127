using System;
using System.IO;
using Android.Runtime;
using AndroidHost;
using Couchbase.Lite;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.Mobile.RMQService.Android;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.Mobile.RMQService.HttpClient;
using Elnobex.Mobile.RMQService.Services;
using Elnobex.SmartFlow.Droid.RmqService;
using Elnobex.Tests.Tracking;
using Xunit;

namespace Elnobex.Tests.Queue
{
    public class AndroidRmqServiceTests
    {
        private class FailingProcessor : RmqProcessorAndroidImp
        {
            public void Fail() => RaiseUnexpectedResponseEvent(null, new InvalidOperationException("refused"));
        }

        [Fact]
        public void StartingRunsTheServiceInTheForegroundAndStoppingEndsIt_AStartedAgainServiceForwardsEachErrorOnce()
        {
            using var session = new HostSession(new HostOptions { AppDataDirectory = Path.Combine(Path.GetTempPath(), "elnobex-phone-" + Guid.NewGuid()) });
            var database = new CouchbaseDataService();
            database.Init("rmq", new DatabaseConfiguration { Directory = Path.Combine(PhoneHost.AppDataDirectory, "db") });
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            container.BindToConstant<IRmqData>(new RmqDataStore(database, new TestLogger()));
            container.BindToConstant<IHttpClientProvider>(null);
            container.BindToConstant<IArchiveService>(null);
            ServiceLocator.SetContainer(container);
            var processor = new FailingProcessor();
            container.BindToConstant<IRmqProcessor>(processor);
            var rmqService = new RmqServiceAndroidImp();
            container.BindToConstant<IRmqService>(rmqService);
            var controller = new RmqServiceController();

            controller.StartService();
            PhoneHost.WaitForIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(10));

            var service = Assert.IsType<AndroidRmqService>(Assert.Single(PhoneHost.RunningServices));
            Assert.True(service.IsForeground);
            Assert.Single(PhoneHost.Notifications);
            Assert.Same(service, rmqService.Service);

            controller.StopService();
            PhoneHost.WaitForIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(10));

            Assert.Empty(PhoneHost.RunningServices);

            controller.StartService();
            PhoneHost.WaitForIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(10));
            var errors = 0;
            rmqService.UnexpectedResponseEvent += (sender, e) => errors++;
            processor.Fail();

            Assert.Equal(1, errors);
            controller.StopService();
            PhoneHost.WaitForIdle(TimeSpan.FromMilliseconds(200), TimeSpan.FromSeconds(10));
            database.Database.Close();
        }
    }
}
