/*
 * Checks the background task processor using recording tasks that add their id to one shared list,
 * so each test can assert which tasks ran and in what order. Each test gets a new container
 * holding a test logger, and the constructor installs it as the service locator's container before
 * any processor is used. Every task is created already due, with a five-minute interval and a next
 * run one minute in the past.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Tests.Tracking;
using Xunit;

namespace Elnobex.Tests.BackgroundTasks
{
    public class BackgroundTaskProcessorTests
    {
        /// <summary>
        /// Run records Id in the shared Runs list before it may throw, so a failing run still
        /// appears in the recorded order.
        /// </summary>
        private class RecordingTask : BackgroundTask
        {
            public List<string> Runs;
            public bool Fails;

            public override Task Run(ApplicationState appState, CancellationToken cancellationToken)
            {
                Runs.Add(Id);
                if (Fails)
                    throw new InvalidOperationException("server down");
                return Task.CompletedTask;
            }
        }

        private readonly List<string> _runs = new List<string>();

        public BackgroundTaskProcessorTests()
        {
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            ServiceLocator.SetContainer(container);
        }

        /// <summary>
        /// A NextRun one minute ago makes the task due at once; the five-minute interval is what
        /// the first test checks the rescheduled NextRun against.
        /// </summary>
        private RecordingTask Due(string id, bool fails = false) => new RecordingTask
        {
            Id = id,
            Runs = _runs,
            Fails = fails,
            RunInterval = TimeSpan.FromMinutes(5),
            NextRun = DateTimeOffset.Now.AddMinutes(-1)
        };

        [Fact]
        public async Task ATaskThatThrowsKeepsItsNextRunAndIsTriedAgainWhileTheTasksAfterItRun()
        {
            var processor = new BackgroundTaskProcessor();
            var failing = Due("upload", fails: true);
            var next = Due("sync");
            var failingNextRun = failing.NextRun;
            processor.AddTask(failing);
            processor.AddTask(next);
            processor.StartProcessing();

            // In the first pass upload throws and sync still runs; in the second pass only upload
            // is due again, because sync's NextRun has moved ahead.
            await processor.RunTasks(ApplicationState.Foreground, CancellationToken.None);
            await processor.RunTasks(ApplicationState.Foreground, CancellationToken.None);

            Assert.Equal(new[] { "upload", "sync", "upload" }, _runs);
            Assert.Equal(failingNextRun, failing.NextRun);
            // A margin above four minutes shows the five-minute interval was added after the
            // successful run, with slack for the test's own running time.
            Assert.True(next.NextRun > DateTimeOffset.Now.AddMinutes(4));
        }

        [Fact]
        public async Task AStoppedProcessorRunsNoDueTask()
        {
            var processor = new BackgroundTaskProcessor();
            processor.AddTask(Due("sync"));
            processor.StartProcessing();
            processor.StopProcessing();

            await processor.RunTasks(ApplicationState.Background, CancellationToken.None);

            Assert.Empty(_runs);
        }

        [Fact]
        public void ATaskWhoseIdDiffersOnlyInCaseIsRefused()
        {
            var processor = new BackgroundTaskProcessor();
            processor.AddTask(Due("Sync"));

            // Ids are compared ignoring case, so "sync" clashes with "Sync" and the processor
            // keeps only the first task.
            Assert.Throws<InvalidOperationException>(() => processor.AddTask(Due("sync")));
            Assert.Single(processor.Tasks);
        }
    }
}
