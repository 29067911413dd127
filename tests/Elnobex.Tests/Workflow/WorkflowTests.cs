/*
 * Tests the workflow engine end to end. A two-step flow is written as JSON to a per-test
 * directory, read through WorkflowReader, stepped through, and round-tripped with
 * WorkflowSerializer and WorkflowDeserializer. The constructor puts a fresh container on the
 * static ServiceLocator, holding a no-op logger and a modal-stack navigation stub. It then creates
 * the directory under the app directory and opens a Couchbase database there. Dispose closes the
 * database, clears the cache and deletes the directory. Both facts start from ReadTwoStepFlow, and
 * the second serialises a flow that is partly done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Couchbase.Lite;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.Device.Droid;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.Tests.Tracking;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xunit;
using WorkflowType = Elnobex.Mobile.Workflow.Workflow;

namespace Elnobex.Tests.Workflow
{
    public class WorkflowTests : IDisposable
    {
        /// <summary>
        /// Keeps the modal pages a step pushes while it completes.
        /// </summary>
        private class ModalStackNavigation : INavigationService
        {
            /// <summary>
            /// Used as a stack: PushModal appends and PopModal removes the last page. Popping an
            /// empty stack throws ArgumentOutOfRangeException.
            /// </summary>
            private readonly List<Page> _modals = new List<Page>();
            public void GoBack() { }
            public Task Push(Page page) => Task.CompletedTask;
            public Task Push(Page page, bool animated) => Task.CompletedTask;
            public Task PushModal(Page page) => PushModal(page, true);
            public Task PushModal(Page page, bool animated) { _modals.Add(page); return Task.CompletedTask; }
            public Task PushPopup(PopupPage page) => Task.CompletedTask;
            public Task PushPopup(PopupPage page, bool popPopupOnBackgroundClick) => Task.CompletedTask;
            public Task PopPopup() => Task.CompletedTask;
            public Task Pop() => Task.CompletedTask;
            public Task Pop(int numberOfPages) => Task.CompletedTask;
            public Task PopModal() => PopModal(true);
            public Task PopModal(bool animated) { _modals.RemoveAt(_modals.Count - 1); return Task.CompletedTask; }
            public Task PopToRoot() => Task.CompletedTask;
            public void SetMainPage(Page page) { }
            /// <summary>
            /// GetCurrentStack returns a snapshot copy, while GetModalStack returns the live list.
            /// </summary>
            public IList<Page> GetCurrentStack() => _modals.ToList();
            public IReadOnlyList<Page> GetModalStack() => _modals;
        }

        /// <summary>
        /// Scan has a resource-key title, a page with one "Next" button and a Default result.
        /// Confirm has a Default result and a "Rescan" result whose $type makes it a
        /// ChangeStepStepResult pointing back to Scan.
        /// </summary>
        private const string TwoStepFlow = @"{
  ""Steps"": [
    {
      ""Id"": ""Scan"",
      ""Title"": ""Resource.CancelWorkflow"",
      ""PageDefinition"": { ""Buttons"": [ { ""Text"": ""Next"" } ] },
      ""Results"": { ""Default"": {} }
    },
    {
      ""Id"": ""Confirm"",
      ""Results"": {
        ""Default"": {},
        ""Rescan"": { ""$type"": ""Elnobex.Mobile.Workflow.StepResults.ChangeStepStepResult, Elnobex.Mobile.Workflow"", ""StepId"": ""Scan"" }
      }
    }
  ]
}";

        /// <summary>
        /// The unique id keeps both the directory and the cache keys, which begin with this id,
        /// apart between tests.
        /// </summary>
        private readonly string _systemId = "workflow-tests-" + Guid.NewGuid().ToString("N");
        private readonly string _systemDirectory;
        private readonly CouchbaseDataService _database = new CouchbaseDataService();
        private readonly WorkflowCache _cache = new WorkflowCache();

        public WorkflowTests()
        {
            var container = new Container();
            container.BindToConstant<ILogger>(new TestLogger());
            container.BindToConstant<INavigationService>(new ModalStackNavigation());
            ServiceLocator.SetContainer(container);

            // The reader is later given _systemId, and it finds the JSON file in this directory.
            _systemDirectory = Path.Combine(new FileHandler().GetApplicationDirectoryPath(), _systemId);
            Directory.CreateDirectory(_systemDirectory);
            _database.Init("workflow", new DatabaseConfiguration { Directory = _systemDirectory });
        }

        public void Dispose()
        {
            _database.Database.Close();
            _cache.Clear();
            Directory.Delete(_systemDirectory, true);
        }

        private WorkflowType ReadTwoStepFlow()
        {
            // The file name is the lower-case form of the "TwoStepFlow" name passed to
            // ReadWorkflow. The file is rewritten on each call.
            File.WriteAllText(Path.Combine(_systemDirectory, "twostepflow.json"), TwoStepFlow);
            // The resource strings and invariant culture turn "Resource.CancelWorkflow" into the
            // English title asserted in the first fact.
            var settings = WorkflowDeserializerSettings.Create("Elnobex.Mobile.Workflow.Strings", typeof(WorkflowType).Assembly, new PreferencesWrapper(), System.Globalization.CultureInfo.InvariantCulture);
            return new WorkflowReader(_cache, new FileHandler(), _database, new TestLogger()).ReadWorkflow("TwoStepFlow", _systemId, typeof(WorkflowTests).Assembly, settings);
        }

        [Fact]
        public async Task FlowReadFromJsonRunsBothStepsAndAChangeStepResultJumps()
        {
            var flow = ReadTwoStepFlow();
            var actions = new List<WorkflowType.WorkflowAction>();
            // Every status event is recorded, so the last entry can be checked to be FinishFlow.
            flow.StatusChanged += (sender, e) => actions.Add(((WorkflowType.WorkflowStatusEventArgs)e).WorkflowStatusEvent);
            var scan = flow.Steps[0];
            var confirm = flow.Steps[1];

            Assert.Equal("TwoStepFlow", flow.Name);
            Assert.Equal("Do you want to cancel the workflow?", scan.Title);
            // After reading, the step holds no page definition; it is kept in the cache under
            // "<systemId>::TwoStepFlow::Scan".
            Assert.Null(scan.PageDefinition);
            Assert.Equal("Next", _cache.Get<PageDefinition>(_systemId + "::TwoStepFlow::Scan").Buttons.Single().Text);

            flow.StartFlow();
            Assert.Same(scan, flow.CurrentStep);

            // CompleteStep with no result name takes the Default result, which moves on to the
            // next step.
            await scan.CompleteStep();
            Assert.Same(confirm, flow.CurrentStep);
            Assert.Equal(Step.StepStatus.Active, confirm.Status);

            // "Rescan" follows the ChangeStepStepResult back to Scan and makes it Active again.
            await confirm.CompleteStep("Rescan");
            Assert.Same(scan, flow.CurrentStep);
            Assert.Equal(Step.StepStatus.Active, scan.Status);

            await scan.CompleteStep();
            // Default on the last step ends the flow, which sets Completed and clears CurrentStep.
            await confirm.CompleteStep();
            Assert.Equal(WorkflowType.WorkflowStatus.Completed, flow.Status);
            Assert.Null(flow.CurrentStep);
            Assert.Equal(WorkflowType.WorkflowAction.FinishFlow, actions.Last());
            // Timings gets one entry per step run in run order, so the repeated Scan and Confirm
            // both appear.
            Assert.Equal(new[] { "Scan", "Confirm", "Scan", "Confirm" }, flow.Timings.Select(x => x.Name));
        }

        [Fact]
        public async Task SavedFlowIsRestoredAtItsCurrentStepAndCarriesOn()
        {
            var flow = ReadTwoStepFlow();
            flow.StartFlow();
            // Completing Scan first makes Confirm the current step at the time of serialising.
            await flow.Steps[0].CompleteStep();

            var json = new WorkflowSerializer().SerializeWorkflowToJson(flow);
            // The deserializer is built on its own, with no reader or cache, from the same
            // settings.
            var restored = new WorkflowDeserializer(WorkflowDeserializerSettings.Create("Elnobex.Mobile.Workflow.Strings", typeof(WorkflowType).Assembly, new PreferencesWrapper(), System.Globalization.CultureInfo.InvariantCulture))
                .DeserializeWorkflowFromJson(json, typeof(WorkflowType));

            Assert.Same(restored.Steps[1], restored.CurrentStep);
            // The restored step must point to the restored workflow, not to the original one.
            Assert.Same(restored, restored.CurrentStep.Workflow);

            // The restored flow is resumed before its current step completes, and finishing
            // Confirm completes it.
            restored.ResumeFlow();
            await restored.CurrentStep.CompleteStep();
            Assert.Equal(WorkflowType.WorkflowStatus.Completed, restored.Status);
        }
    }
}
