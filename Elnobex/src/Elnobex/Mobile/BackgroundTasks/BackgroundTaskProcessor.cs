/*
 * Holds tasks with unique, case-insensitive Ids. On each RunTasks call it runs the due ones in
 * list order, one after another, and then reschedules each one. A State flag gates running:
 * StartProcessing schedules unset tasks and sets Running, ResumeProcessing only sets Running, and
 * StopProcessing sets Stopped. The whole object, State included, is what the state saver
 * serializes.
 */
using BackgroundTasks;
using Elnobex.Mobile.BackgroundTasks;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Elnobex.Mobile.BackgroundTasks
{
    public class BackgroundTaskProcessor : IBackgroundTaskProcessor
    {
        private readonly ILogger _logger;
        private readonly List<IBackgroundTask> _tasks;

        /// <summary>
        /// Public so that JSON serialization carries it through save and restore.
        /// </summary>
        public ProcessorState State { get; set; }

        public IReadOnlyList<IBackgroundTask> Tasks => _tasks;

        public BackgroundTaskProcessor()
        {
            _logger = ServiceLocator.Resolve<ILogger>();

            _tasks = new List<IBackgroundTask>();
        }

        public void AddTask(IBackgroundTask task)
        {
            // Tasks with a null or empty Id are rejected, so every stored Id is non-null for the
            // comparisons below.
            if (string.IsNullOrEmpty(task.Id))
                throw new InvalidOperationException("Task must have an id");

            // Compared with the current culture, ignoring case, so "Sync" and "SYNC" clash.
            if (Tasks.Any(x => x.Id.Equals(task.Id, StringComparison.CurrentCultureIgnoreCase)))
                throw new InvalidOperationException($"Task {task.Id} already exists");

            _tasks.Add(task);
        }

        public void RemoveTask(string taskId)
        {
            // Removes every match, and does nothing when no task matches.
            _tasks.RemoveAll(x => x.Id.Equals(taskId, StringComparison.CurrentCultureIgnoreCase));
        }

        public void StartProcessing()
        {
            _logger.LogMessage(LogLevel.Debug, "StartProcessing");
            InitializeTasks();
            State = ProcessorState.Running;
        }

        public void ResumeProcessing()
        {
            _logger.LogMessage(LogLevel.Debug, "ResumeProcessing");
            State = ProcessorState.Running;
        }

        public async Task RunTasks(ApplicationState appState, CancellationToken cancellationToken)
        {
            _logger.LogMessage(LogLevel.Debug, "RunTasks");

            try
            {
                // Stopped is the default enum value, so nothing runs before StartProcessing or
                // ResumeProcessing.
                if (State != ProcessorState.Running)
                    return;

                // Evaluated lazily, so DateTime.Now is read again as each task is checked during
                // the loop.
                var dueTasks = Tasks.Where(x => x.NextRun <= DateTime.Now);

                foreach (var task in dueTasks)
                {
                    await RunTask(task, appState, cancellationToken);
                    // A cancel leaves the remaining due tasks for a later call. The exception is
                    // caught below.
                    cancellationToken.ThrowIfCancellationRequested();
                }
            }
            catch (Exception e)
            {
                // Every failure, cancellation included, is logged and not rethrown, so the
                // coordinator's loop carries on.
                _logger.LogException(LogLevel.Error, e);
            }
        }

        private async Task RunTask(IBackgroundTask task, ApplicationState appState, CancellationToken cancellationToken)
        {
            _logger.LogMessage(LogLevel.Debug, "RunTask Task - " + task.Id);

            try
            {
                await task.Run(appState, cancellationToken);
                // Rescheduled only on success. A run ending at 12:00 with a 5-minute interval is
                // next due at 12:05, while a failing task keeps its old NextRun and is retried on
                // every call.
                task.NextRun = DateTime.Now + task.RunInterval;
            }
            catch (Exception e)
            {
                _logger.LogException(LogLevel.Error, e);
            }
        }

        private void InitializeTasks()
        {
            foreach (var task in Tasks)
                InitializeTask(task);
        }

        private void InitializeTask(IBackgroundTask task)
        {
            // An unset NextRun is the default DateTimeOffset. Such tasks first run one interval
            // after start, and tasks that already have a NextRun keep it.
            if (task.NextRun.DateTime == DateTime.MinValue)
                task.NextRun = DateTime.Now + task.RunInterval;
        }

        public void StopProcessing()
        {
            _logger.LogMessage(LogLevel.Debug, "StopProcessing");
            State = ProcessorState.Stopped;
        }
    }
}
