/*
 * Base for workflows that run a journey. Its journey, site visit and flow-data properties store
 * nothing themselves but read and write through App.TmcUserSession.JourneyFlowData, so every
 * journey flow works on the one copy held in the session. Starting and resuming both read a
 * polling preference for the active host system and, unless the current step is the data upload
 * step, register a single background JourneyUpdateTask. FindSiteFlowForSiteVisit searches the
 * app's current workflow for the site flow that handles a given drop.
 */
using BackgroundTasks;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;
using System.Linq;

namespace Elnobex.SmartFlow.Workflows
{
    public abstract class JourneyFlow : WorkflowBase
    {
        public const string JourneyUpdateTaskId = "JourneyUpdateTask";
        public const string DataUploadStepId = "DataUpload";

        public bool JourneyPollingEnabled { get; set; }

        public Journey CurrentJourney
        {
            // Getters use null-conditional access and return null when the app, session or flow
            // data is missing, but setters dereference directly and throw NullReferenceException
            // in that case, so JourneyFlowData must be in place before the journey or a site visit
            // is assigned.
            get { return App?.TmcUserSession?.JourneyFlowData?.Journey; }
            set { App.TmcUserSession.JourneyFlowData.Journey = value; }
        }

        public SiteVisit CurrentSiteVisit
        {
            get { return App?.TmcUserSession?.JourneyFlowData?.CurrentSiteVisit; }
            set { App.TmcUserSession.JourneyFlowData.CurrentSiteVisit = value; }
        }

        public SiteVisit NextSiteVisit
        {
            get { return App?.TmcUserSession?.JourneyFlowData?.NextSiteVisit; }
            set { App.TmcUserSession.JourneyFlowData.NextSiteVisit = value; }
        }

        public JourneyFlowData JourneyFlowData
        {
            get { return App?.TmcUserSession?.JourneyFlowData; }
            set { App.TmcUserSession.JourneyFlowData = value; }
        }

        protected JourneyFlow()
        {
        }

        public override void OnStarting()
        {
            base.OnStarting();
            // Starting goes through OnResume so that a first start and a later resume set up
            // polling the same way.
            OnResume();
        }

        public void OnResume()
        {
            // The active system may be absent, giving a null id; the preference lookup is keyed by
            // that id and defaults to false, which turns polling off.
            var hostSystemId = IoC.ServiceLocator.Resolve<IHostSystemProvider>().GetActiveSystem()?.Id;
            var preferences = IoC.ServiceLocator.Resolve<IPreferencesWrapper>();

            JourneyPollingEnabled = preferences.Get("Journey.UpdatePollingEnabled", false, hostSystemId);

            // Only adds a task; nothing here removes an existing JourneyUpdateTask when the flow
            // reaches the data upload step or polling is switched off.
            if (CurrentStep?.Id != DataUploadStepId)
            {
                AddJourneyUpdateTask();
            }
        }

        /// <summary>
        /// Searches App.CurrentWorkflow, not this instance, and looks only at child flow steps
        /// placed directly inside SequentialStepGroupStep items. It returns the first SiteFlow
        /// whose visit has the given JourneyDropId, or null: with grouped site flows for drops 3
        /// and 7, asking for 7 returns the second one and asking for 9 returns null.
        /// </summary>
        public SiteFlow FindSiteFlowForSiteVisit(int journeyDropId)
        {
            foreach (var step in App.CurrentWorkflow.Steps)
            {
                if (step is SequentialStepGroupStep groupStep)
                {
                    if (groupStep.Steps != null && groupStep.Steps.Count > 0)
                    {
                        foreach (var groupedStep in groupStep.Steps)
                        {
                            if ((groupedStep as ChildFlowStep) is ChildFlowStep cfStep)
                            {
                                if (cfStep.ChildWorkflow is SiteFlow cfSiteFlow)
                                {
                                    if (cfSiteFlow.SiteVisit.JourneyDropId == journeyDropId)
                                        return cfSiteFlow;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        private void AddJourneyUpdateTask()
        {
            if (JourneyPollingEnabled == false)
            {
                return;
            }

            // Looking up the task by its fixed id keeps repeated starts and resumes from queueing
            // more than one journey update task.
            var existingTask = App.BackgroundProcessingCoordinator.Processor.Tasks.FirstOrDefault(x => x.Id == JourneyUpdateTaskId);

            if (existingTask != null)
            {
                return;
            }

            App.BackgroundProcessingCoordinator.Processor.AddTask(new JourneyUpdateTask(JourneyUpdateTaskId, 60));
        }
    }
}
