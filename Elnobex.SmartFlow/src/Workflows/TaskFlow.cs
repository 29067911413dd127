/*
 * Builds a workflow that runs one task definition for a journey, site visit or consignment. The
 * constructor copies the caller's Data into the flow, keeps the result container, and routes the
 * flow's start and completion events to TaskLogic. It then hands the flow to the resolved
 * ITaskFlowBuilder, which adds the steps from the task definition.
 */
using System;
using System.Collections.Generic;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using Newtonsoft.Json;
using TaskDefinition = Elnobex.SmartFlow.Data.Tmc.TaskDefinition;

namespace Elnobex.SmartFlow.Workflows
{
    public class TaskFlow : WorkflowBase
    {
        /// <summary>
        /// Input bundle for the constructor; ShowBack defaults to true and becomes AllowCancelTask
        /// for the builder.
        /// </summary>
        public class Data
        {
            public TaskDefinition TaskDefinition { get; set; }

            public CompletionType TaskCompletionType { get; set; }

            public Journey Journey { get; set; }

            public SiteVisit SiteVisit { get; set; }

            public Consignment Consignment { get; set; }

            public bool ShowBack { get; set; }

            public Data()
            {
                ShowBack = true;
            }
        }

        /// <summary>
        /// Derived from TaskDefinition and excluded from JSON, so it is never stored apart from the
        /// definition; it is null when TaskDefinition is null.
        /// </summary>
        [JsonIgnore]
        public string TaskName => TaskDefinition?.Name;

        public DateTime StartDateTimeUtc { get; set; }

        public Journey Journey { get; set; }

        public SiteVisit SiteVisit { get; set; }

        public Consignment Consignment { get; set; }

        public TaskDefinition TaskDefinition { get; set; }

        public CompletionType TaskCompletionType { get; set; }

        public TaskResultContainer TaskResult { get; set; }

        public TaskFlow()
        {
        }

        public TaskFlow(Data data, TaskResultContainer taskResultContainer)
        {
            // Throws when either data or its TaskDefinition is null, and reports both cases
            // against the data parameter.
            var def = data?.TaskDefinition;
            if (def == null) throw new ArgumentNullException(nameof(data));

            TaskDefinition = def;
            Journey = data.Journey;
            SiteVisit = data.SiteVisit;
            Consignment = data.Consignment;

            TaskResult = taskResultContainer;

            TaskCompletionType = data.TaskCompletionType;

            MenuTags = new[] { "Default" };

            // Replaces the flow's OnStarted and OnCompleted handlers with TaskLogic methods, named
            // by declaring type and method name.
            EventOverrides = new List<EventOverride>
            {
                new EventOverride
                {
                    EventName = "OnStarted",
                    EventHandler = new Mobile.Workflow.MethodInfo
                    {
                        DeclaringType = typeof(TaskLogic),
                        MethodName = nameof(TaskLogic.OnTaskFlowStarted)
                    }
                },
                new EventOverride
                {
                    EventName = "OnCompleted",
                    EventHandler = new Mobile.Workflow.MethodInfo
                    {
                        DeclaringType = typeof(TaskLogic),
                        MethodName = nameof(TaskLogic.OnTaskFlowCompleted)
                    }
                }
            };

            var config = new TaskFlowBuilder.TaskFlowBuilderConfig
            {
                TaskDefinition = data.TaskDefinition,
                TaskCompletionType = data.TaskCompletionType,
                AllowCancelTask = data.ShowBack,
                TaskResult = TaskResult
            };

            // Runs last, after every property is assigned, because the builder receives the flow
            // itself along with the config. The config carries the same TaskResult instance the
            // flow holds.
            IoC.ServiceLocator.Resolve<ITaskFlowBuilder>().BuildSteps(this, config);
        }
    }
}
