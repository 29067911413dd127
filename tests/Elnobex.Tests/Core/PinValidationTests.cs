/*
 * Runs the PIN validation step inside a one-step workflow and checks what a right, a wrong and an
 * empty PIN do. StartPinStep builds the step with its prompt and invalid texts and a default
 * result, starts the workflow, and creates the view model for that step. A right PIN must complete
 * the workflow. A wrong or empty PIN must raise the invalid text as a page alert through
 * MessagingCenter, clear the entry and leave the workflow incomplete.
 */
using System.Collections.Generic;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;
using Flow = Elnobex.Mobile.Workflow.Workflow;

namespace Elnobex.Tests.Core
{
    [Collection("Core")]
    public class PinValidationTests
    {
        /// <summary>
        /// Collects alert messages while the subscription in the wrong-PIN test is active.
        /// </summary>
        private readonly List<string> _alerts = new List<string>();

        public PinValidationTests(CoreApp core)
        {
        }

        /// <summary>
        /// Returns the workflow with the view model, so a test can check the workflow's status
        /// after validating.
        /// </summary>
        private (Flow, PinValidationViewModel) StartPinStep()
        {
            Flow workflow = null;
            PinValidationViewModel viewModel = null;
            UI.Run(() =>
            {
                var step = new Step { Id = "Pin", Config = new PinValidationViewModel.PinValidationConfig { PromptText = "Enter the PIN", InvalidText = "The PIN is not valid" } };
                step.Results[Step.DefaultResult] = new StepResult();
                workflow = new Flow();
                workflow.AddStep(step);
                workflow.StartFlow();
                viewModel = new PinValidationViewModel(step, ServiceLocator.Resolve<ViewModelParameter>());
            });
            return (workflow, viewModel);
        }

        [Fact]
        public void TheRightPinCompletesTheStep()
        {
            var (workflow, viewModel) = StartPinStep();
            // The test depends on a newly created MdtPinGenerator producing the same PIN that the
            // view model expects.
            viewModel.EnteredPin = new PinValidationViewModel.MdtPinGenerator().GeneratePin();

            UI.Run(() => viewModel.ValidatePin());

            Assert.Equal(Flow.WorkflowStatus.Completed, workflow.Status);
        }

        [Fact]
        public void AWrongOrEmptyPinIsRefusedWithTheInvalidTextAndCleared()
        {
            var (workflow, viewModel) = StartPinStep();
            // Picks a PIN that differs from the expected one either way: if the view model expects
            // 0000, then 1111 is used, and otherwise 0000.
            var wrongPin = viewModel.ExpectedPin == "0000" ? "1111" : "0000";
            // Page alerts travel as MessagingCenter messages; each alert's text is recorded and
            // the alert is answered with false.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                _alerts.Add(alert.Message);
                alert.SetResult(false);
            });
            try
            {
                viewModel.EnteredPin = wrongPin;
                UI.Run(() => viewModel.ValidatePin());
                // A refused PIN is cleared to an empty string, not to null.
                Assert.Equal(string.Empty, viewModel.EnteredPin);

                viewModel.EnteredPin = null;
                UI.Run(() => viewModel.ValidatePin());

                // The wrong PIN and the null PIN each raise the same invalid text once.
                Assert.Equal(new[] { "The PIN is not valid", "The PIN is not valid" }, _alerts);
                Assert.NotEqual(Flow.WorkflowStatus.Completed, workflow.Status);
            }
            finally
            {
                // Unsubscribing in finally keeps this handler from catching alerts in later tests,
                // even when an assertion above fails.
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            }
        }
    }
}
