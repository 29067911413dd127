/*
 * Shows a page for abandoning the current journey. When its command runs, it resets the journey
 * and sends the active workflow to the data upload step.
 */
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Elnobex.SmartFlow.Workflows;
using Realms;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Elnobex.SmartFlow.ViewModels
{
    public class AbortJourneyPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Id of the step that the current workflow is sent to once the journey has been reset.
        /// </summary>
        private const string DataUploadPageId = "DataUpload";

        public ICommand AbortJourney { get; set; }
        public string DisplayMessage { get; set; }
        public string JourneyId { get; set; }

        public AbortJourneyPageViewModel(ViewModelParameter parms)
            : base(parms)
        {
            Title = Strings.AbortJourney;
            DisplayMessage = Strings.AbortJourneyMessage;

            // The command wraps an async handler, so Execute returns at the handler's first await,
            // before the reset and step change have finished.
            AbortJourney = new Command(async() => { await OnAbortJourney(); });
        }

        private async Task OnAbortJourney()
        {
            Logger.LogMessage(LogLevel.INFO, $"Button Clicked: Text - {Strings.AbortJourney}, ViewModel - AbortJourneyPageViewModel");
            var journeyLogic = IoC.ServiceLocator.Resolve<JourneyLogic>();
            // This is awaited first, so tracking is stopped and the journey is reset before the
            // workflow is asked to leave this step.
            await journeyLogic.TriggerStopTrackingAndResetJourneyAsync();

            var app = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            // Completing the current step with a change-step result names the DataUpload step as
            // the next one to move to.
            await app.CurrentWorkflow.CurrentStep.CompleteStep(new ChangeStepStepResult(DataUploadPageId));
        }
    }
}
