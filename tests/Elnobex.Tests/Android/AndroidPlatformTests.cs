/*
 * Runs Android project code inside a HostSession, which simulates a phone with its own clock,
 * alarms, app folder and handset model, and checks what users of that code observe. The three
 * checks are: a background polling alarm that runs the saved tasks once enough simulated time has
 * passed, a logger whose file lands in the session's app folder, and a hardware scan line that
 * reaches a barcode subscriber. Each test builds its own IoC container and hands it to the global
 * ServiceLocator before creating the code under test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;
using AndroidHost;
using BackgroundTasks;
using Couchbase.Lite;
using Elnobex.Mobile.Barcode.Droid.DependencyServices.Barcode;
using Elnobex.Mobile.BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks.Droid;
using Elnobex.Mobile.BackgroundTasks.State;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Device.DeviceInformation;
using Elnobex.Mobile.Device.Droid;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Logging.Droid;
using Elnobex.Tests.Tracking;
using Xunit;

namespace Elnobex.Tests.Android
{
    public class AndroidPlatformTests
    {
        /// <summary>
        /// Each call makes a new folder under the temp path, so no two phones share a database or
        /// log. Device names the handset model the host reports, as the CipherLab test uses.
        /// </summary>
        static HostOptions Phone(string device = null) => new HostOptions
        {
            AppDataDirectory = Path.Combine(Path.GetTempPath(), "elnobex-phone-" + Guid.NewGuid()),
            Device = device,
        };

        public class CountingTask : BackgroundTask
        {
            /// <summary>
            /// The count is static so it can be read whatever instance runs the task, and
            /// Interlocked guards it because the test waits for the count from another thread.
            /// </summary>
            public static int Runs;

            public override Task Run(ApplicationState appState, CancellationToken cancellationToken)
            {
                Interlocked.Increment(ref Runs);
                return Task.CompletedTask;
            }
        }

        [Fact]
        public void PollingAlarmFiresTheReceiverWhichRunsTheSavedTasks()
        {
            using var session = new HostSession(Phone());
            var dataService = new CouchbaseDataService();
            dataService.Init("Default.couchbase", new DatabaseConfiguration { Directory = Path.Combine(global::Android.Runtime.PhoneHost.AppDataDirectory, "db") });
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            container.BindToConstant<ICouchbaseDataService>(dataService);
            ServiceLocator.SetContainer(container);
            var processor = new BackgroundTaskProcessor();
            // A NextRun one minute in the past makes the task due at once, so the first poll that
            // runs the saved tasks should run it.
            processor.AddTask(new CountingTask { Id = "count", RunInterval = TimeSpan.FromMinutes(5), NextRun = DateTimeOffset.Now.AddMinutes(-1) });
            // The service below is not given this processor: the task only reaches it through this
            // saved state.
            new ProcessorStateSaver().SaveProcessorState(processor);
            // The count is reset after saving because the field is static and keeps its value
            // across tests.
            CountingTask.Runs = 0;

            var service = new BackgroundTaskServiceAndroid();
            service.StartPolling();
            PhoneHost.AdvanceClock(TimeSpan.FromSeconds(30));
            // Thirty seconds of host time must not fire the alarm. The 300 ms pause gives a
            // receiver that fires too early time to count before the zero is asserted.
            Thread.Sleep(300);
            Assert.Equal(0, CountingTask.Runs);

            PhoneHost.AdvanceClock(TimeSpan.FromSeconds(31));
            // The host clock is now at 61 seconds, past the alarm. SpinUntil waits up to ten real
            // seconds for the receiver to run the task.
            SpinWait.SpinUntil(() => CountingTask.Runs > 0, TimeSpan.FromSeconds(10));

            Assert.Equal(1, CountingTask.Runs);
            service.StopPolling();
            // Stopping polling must cancel the alarm and leave none pending.
            Assert.Equal(0, PhoneHost.AlarmCount);
        }

        [Fact]
        public void LogFileLoggerWritesIntoTheAppFolderOfTheFileHandler()
        {
            var options = Phone();
            using var session = new HostSession(options);

            var logger = new LogFileLogger();
            logger.LogMessage(LogLevel.Error, "printer out of paper");
            // The flush makes sure the entry is in Log.txt before the file is read.
            NLog.LogManager.Flush();

            var folder = new FileHandler().GetApplicationDirectoryPath();
            Assert.StartsWith(Path.GetFullPath(options.AppDataDirectory), folder);
            Assert.Equal(folder, logger.LogFileFolderPath);
            // ReadWrite sharing lets the file be opened while the logger may still hold it open
            // for writing.
            using var reader = new StreamReader(new FileStream(Path.Combine(folder, "Log.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Assert.Contains("printer out of paper", reader.ReadToEnd());
        }

        [Fact]
        public async Task ScanLineReachesTheBarcodeServiceSubscriberOnACipherLabHandset()
        {
            using var session = new HostSession(Phone("CipherLab RS31"));
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            Xamarin.Essentials.Platform.Init(new global::Android.App.Activity(), null);
            container.BindToConstant<IDeviceInfo>(new DeviceInfoAndroid());
            ServiceLocator.SetContainer(container);
            var scanner = new BarcodeScannerService();
            await scanner.InitialiseScanner();
            string scanned = null;
            scanner.EnableScanner(code => scanned = code);

            session.Send("scan 5012345678900");

            // The assertion follows Send with no wait, so the scan must reach the subscriber
            // before Send returns.
            Assert.Equal("5012345678900", scanned);
        }
    }
}
