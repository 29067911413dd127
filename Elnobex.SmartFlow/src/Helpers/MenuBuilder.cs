/*
 * Builds the side menu for whatever screen the app is showing. With no current workflow it returns
 * the default items. Otherwise it takes the menu tags of the current step, or of that step's
 * workflow when the step has none, and keeps only the tags it knows. It walks those tags in order,
 * and each one adds zero or more items after checking journey and site-visit state in
 * _app.TmcUserSession. When tapped, an item either pushes a page through the navigation service or
 * pushes a new workflow onto _app. Conditions are checked once, when the menu is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Alerts;
using Elnobex.Mobile.Core.Menu;
using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.BusinessLogic;
using Elnobex.SmartFlow.Communications.Sso;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.State;
using Elnobex.SmartFlow.ViewModels;
using Elnobex.SmartFlow.Workflows;
using Xamarin.Forms;
using MenuItem = Elnobex.Mobile.Core.Menu.MenuItem;
using EventTrigger = Elnobex.Mobile.Workflow.EventTrigger;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// Holds no menu state of its own: each BuildMenu call creates a new PageMenu, and every
    /// condition is read from _app at that moment.
    /// </summary>
    public class MenuBuilder
    {
        /// <summary>
        /// Name passed to CreateClauseFlow for the site clause workflow. It is not a menu tag.
        /// </summary>
        private const string ClauseFlow = "ClauseFlow";
        /// <summary>
        /// The Tag constants are compared exactly and case-sensitively against MenuTags strings,
        /// both by the Intersect in RetrieveValidMenuTags and by the switch in BuildMenu.
        /// </summary>
        private const string TagCancelOrderWorkFlow = "CancelOrderWorkFlow";
        private const string TagClauseSite = "ClauseSite";
        private const string TagClauseSiteNotFirstOrLast = "ClauseSiteNotFirstOrLast";
        private const string TagDefault = "Default";
        private const string TagJourneyInformation = "JourneyInformation";
        private const string TagLogOff = "LogOff";
        private const string TagMultiSiloDelivery = "MultiSiloDelivery";
        private const string TagMultiSiloDeliveryNotFirstOrLast = "MultiSiloDeliveryNotFirstOrLast";
        private const string TagMultiSiloDeliveryNotOnJourney = "MultiSiloDeliveryNotOnJourney";
        private const string TagOnShiftLogOff = "OnShiftLogOff";
        private const string TagSiloDiscOverride = "SiloDiscOverride";
        private const string TagSiloDiscOverrideNotFirstOrLast = "SiloDiscOverrideNotFirstOrLast";
        private const string TagSiloAlarmOverride = "SiloAlarmOverride";
        private const string TagSiloAlarmOverrideNotFirstOrLast = "SiloAlarmOverrideNotFirstOrLast";
        private const string TagSiloAlarmOverrideNotOnJourney = "SiloAlarmOverrideNotOnJourney";
        private const string TagTake5NotFirstOrLast = "Take5NotFirstOrLast";
        private const string TagDustEmissionsLog = "DustEmissionsLog";
        private const string TagConfigureVehicle = "ConfigureVehicle";
        /// <summary>
        /// Task definition name looked up through ITaskHelper.GetTaskFromName; when no task has
        /// this name, no Dust Emissions Log item is added.
        /// </summary>
        private const string DustEmissionsLogTaskName = "Dust Emissions Log";
        private readonly ISmartflowApp _app;
        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;
        private readonly IPageFactory _pageFactory;
        private readonly IAdminMenuHelper _adminMenuHelper;
        private readonly ILogger _logger;
        private readonly IWorkflowStartup _workflowStartup;
        /// <summary>
        /// Tag whitelist, built once in the constructor; a tag missing from it is dropped before
        /// the switch in BuildMenu sees it.
        /// </summary>
        private readonly string[] _availableMenuTags;

        /// <summary>
        /// app, navigationService, alertService, pageFactory and adminMenuHelper are null-checked.
        /// workflowStartup and logger are stored as given. _workflowStartup is dereferenced only
        /// when the host-system callback after log-off runs.
        /// </summary>
        public MenuBuilder(ISmartflowApp app,
            INavigationService navigationService,
            IAlertService alertService,
            IPageFactory pageFactory,
            IAdminMenuHelper adminMenuHelper,
            IWorkflowStartup workflowStartup,
            ILogger logger)
        {
            _app = app ?? throw new ArgumentNullException(nameof(app));
            _navigationService = navigationService ?? throw new ArgumentNullException(nameof(navigationService));
            _alertService = alertService ?? throw new ArgumentNullException(nameof(alertService));
            _pageFactory = pageFactory ?? throw new ArgumentNullException(nameof(pageFactory));
            _adminMenuHelper = adminMenuHelper ?? throw new ArgumentNullException(nameof(adminMenuHelper));
            _workflowStartup = workflowStartup;
            _logger = logger;
            _availableMenuTags = BuildAvailableMenuTags();
        }

        /// <summary>
        /// Appends to the menu passed in and returns that same instance. Items go in this order:
        /// Systems (subcontractor not yet logged in), Admin, App info, Send logs (logged in).
        /// Example: a logged-in subcontractor gets Admin, App info, Send logs. When reached through
        /// the Default tag, these items follow any items added by earlier tags.
        /// </summary>
        public PageMenu BuildDefaultMenu(PageMenu pageMenu)
        {
            if (_app.UserIsSubcontractor && !_app.IsLoggedIn)
                pageMenu.MenuItems.Add(GetSystemsMenuItem());

            pageMenu.MenuItems.Add(GetAdminMenuItem());
            pageMenu.MenuItems.Add(GetAppInfoMenuItem());

            if (_app.IsLoggedIn)
                pageMenu.MenuItems.Add(GetSendLogsMenuItem());

            return pageMenu;
        }

        /// <summary>
        /// The view model is resolved when the command runs, not when the menu is built. The page
        /// comes from _app.GetPage, while the other default items use _pageFactory.
        /// </summary>
        private MenuItem GetSendLogsMenuItem()
        {
            return new MenuItem(Strings.TitleSendLogs, new Xamarin.Forms.Command(async () =>
            {
                var viewModel = IoC.ServiceLocator.Resolve<SendDeviceLogsViewModel>();
                var page = _app.GetPage(viewModel);
                await _navigationService.Push(page);
            }));
        }

        private MenuItem GetAppInfoMenuItem()
        {
            return new MenuItem(Strings.AppInfo, new Xamarin.Forms.Command(async () =>
            {
                var viewModel = IoC.ServiceLocator.Resolve<AppInfoPageViewModel>();
                var page = _pageFactory.GetPage(viewModel);
                await _navigationService.Push(page);
            }));
        }

        private MenuItem GetSystemsMenuItem()
        {
            return new MenuItem(Strings.Systems, new Xamarin.Forms.Command(async () =>
            {
                var viewModel = IoC.ServiceLocator.Resolve<SelectSystemViewModel>();
                var page = _pageFactory.GetPage(viewModel);
                await _navigationService.Push(page);
            }));
        }

        private MenuItem GetAdminMenuItem()
        {
            return new MenuItem(Strings.AdminMenu, new Xamarin.Forms.Command(async () =>
            {
                await _adminMenuHelper.ShowAdminLogon();
            }));
        }

        /// <summary>
        /// The cancel button text is set only on iOS; on other platforms it is null.
        /// </summary>
        public PageMenu BuildMenu()
        {
            var pageMenu = new PageMenu(_logger, _app)
            {
                MenuTitle = Elnobex.Mobile.Core.Resources.Strings.Menu,
                CancelButtonText = Device.RuntimePlatform == Device.iOS ? Strings.Cancel : null,
                MenuItems = new List<MenuItem>()
            };

            // Outside any workflow, the menu is just the default items.
            if (_app.CurrentWorkflow == null)
            {
                BuildDefaultMenu(pageMenu);
                return pageMenu;
            }


            // Null when the workflow has no current step.
            string[] stepMenuTags = _app.CurrentWorkflow?.CurrentStep?.MenuTags;
            string[] workflowMenuTags = null;
            // Precondition: the step's workflow must derive from WorkflowBase, or the cast throws.
            if (_app.CurrentWorkflow?.CurrentStep != null)
                workflowMenuTags = ((WorkflowBase)_app.CurrentWorkflow?.CurrentStep.Workflow).MenuTags;

            // Step tags win whenever the step has any; workflow tags are used only as a fallback.
            // Example: step ["LogOff","Foo","LogOff"] with workflow ["Default"] gives ["LogOff"],
            // because Intersect drops unknown tags and duplicates and keeps the step's order.
            var menuTags = RetrieveValidMenuTags(stepMenuTags, workflowMenuTags);
            // When no tag survives, the menu stays empty, without even the default items.
            if (!menuTags.Any())
                return pageMenu;

            // Items appear in tag order, so a step's tag list also sets the menu order.
            foreach (var menuTag in menuTags)
            {
                switch (menuTag)
                {
                    case TagDefault:
                        BuildDefaultMenu(pageMenu);
                        break;
                    case TagClauseSite:
                        BuildClauseSiteMenuItem(pageMenu);
                        break;
                    case TagClauseSiteNotFirstOrLast:
                        BuildClauseSiteMenuItemNotFirstOrLast(pageMenu);
                        break;
                    case TagJourneyInformation:
                        BuildJourneyInformationMenuItem(pageMenu);
                        break;
                    case TagCancelOrderWorkFlow:
                        BuildCancelOrderWorkFlowMenuItem(pageMenu);
                        break;
                    case TagLogOff:
                        BuildLogOffMenuItem(pageMenu);
                        break;
                    case TagOnShiftLogOff:
                        BuildOnShiftLogOffMenuItem(pageMenu);
                        break;
                    case TagMultiSiloDelivery:
                        BuildMultiSiloDeliveryMenuItem(pageMenu);
                        break;
                    case TagMultiSiloDeliveryNotFirstOrLast:
                        BuildMultiSiloDeliveryMenuItemNotFirstOrLast(pageMenu);
                        break;
                    case TagMultiSiloDeliveryNotOnJourney:
                        BuildMultiSiloDeliveryMenuItemNotOnJourney(pageMenu);
                        break;
                    case TagSiloAlarmOverride:
                        BuildSiloAlarmOverrideMenuItem(pageMenu);
                        break;
                    case TagSiloAlarmOverrideNotFirstOrLast:
                        BuildSiloAlarmOverrideNotFirstOrLastMenuItem(pageMenu);
                        break;
                    case TagSiloAlarmOverrideNotOnJourney:
                        BuildSiloAlarmOverrideMenuItemNotOnJourney(pageMenu);
                        break;
                    case TagSiloDiscOverride:
                        BuildSiloDiscOverrideMenuItem(pageMenu);
                        break;
                    case TagSiloDiscOverrideNotFirstOrLast:
                        BuildSiloDiscOverrideMenuItemNotFirstOrLast(pageMenu);
                        break;
                    // This tag adds two items under different rules. Take 5 needs a site visit
                    // that is neither first nor last; the dust log does not check that.
                    case TagTake5NotFirstOrLast:
                        BuildTake5NotFirstOrLast(pageMenu);
                        BuildDustEmissionsLogMenuOnSiteSideMenu(pageMenu);
                        break;
                    case TagConfigureVehicle:
                        BuildConfigureVehicleMenuItem(pageMenu);
                        break;
                    // A whitelisted tag with no case here adds nothing.
                    default:
                        continue;
                }
            }
            return pageMenu;
        }

        /// <summary>
        /// Added with no condition.
        /// </summary>
        private void BuildConfigureVehicleMenuItem(PageMenu pageMenu)
        {
            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.ConfigureVehicle,
                    new Xamarin.Forms.Command(async () =>
                    {
                        // The view model gets a new, empty Step through the "step" parameter, not
                        // the workflow's current step.
                        var viewModel = IoC.ServiceLocator.Resolve<ConfigureVehicleViewModel>("step", new Step());
                        var page = _pageFactory.GetPage(viewModel);
                        await _navigationService.Push(page);
                    })));
        }

        /// <summary>
        /// Shown only while a clause is allowed at the current site visit and the driver has
        /// arrived there and not departed.
        /// </summary>
        private void BuildClauseSiteMenuItem(PageMenu pageMenu)
        {
            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (siteVisit == null || !siteVisit.ClauseAllowed || !siteVisit.HasArrived || siteVisit.HasDeparted)
                return;

            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.ClauseSite,
                    new Xamarin.Forms.Command(() =>
                    {
                        // The current site visit and its SiteFlow are read again when the item is
                        // tapped, not captured when the menu is built.
                        var siteFlow = FindSiteFlowForSiteVisit(_app.TmcUserSession.JourneyFlowData.CurrentSiteVisit.JourneyDropId);
                        var workflowBuilder = new WorkflowBuilder();
                        // Restricts the choice to site-level clause codes, excluding clean and
                        // overage codes. The selection is written into the SiteFlow's
                        // SiteVisitClauseCodeResult, so the site flow sees the result once this
                        // flow ends.
                        var data = new ClauseCodeViewModel.ClauseCodeConfig()
                        {
                            ClauseSelectionTitle = Strings.ClauseSite,
                            ClauseCodesFilterOptions = new ClauseCodesFilterOptions
                            {
                                ClauseCodeLevel = ClauseCodeLevel.Site,
                                CleanFilterMethod = ClauseCodeFilterMethod.Exclude,
                                OverageFilterMethod = ClauseCodeFilterMethod.Exclude
                            },
                            ResultContainer = siteFlow.SiteVisitClauseCodeResult,
                            Group2Title = Strings.Reason
                        };

                        var clauseFlow = workflowBuilder.CreateClauseFlow(ClauseFlow, data, _app.TmcUserSession.JourneyFlowData);
                        // The data upload step is appended after the steps CreateClauseFlow
                        // creates.
                        clauseFlow.AddStep(DataUploadStepHelper.DataUploadStep());
                        // On completion, CompleteSiteClause advances the ClauseSite step of the
                        // site flow beneath this flow.
                        clauseFlow.CompleteAction = CompleteSiteClause;
                        _app.PushWorkflow(clauseFlow);
                    })));
        }

        /// <summary>
        /// Skips the first and last site visits of the journey. All the checks in
        /// BuildClauseSiteMenuItem still apply afterwards.
        /// </summary>
        private void BuildClauseSiteMenuItemNotFirstOrLast(PageMenu pageMenu)
        {
            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (siteVisit == null || siteVisit.IsFirstOrLastSiteVisit)
                return;

            BuildClauseSiteMenuItem(pageMenu);
        }

        /// <summary>
        /// Without JourneyFlowData both checks pass, so the item is added with a null journey and
        /// site visit. With JourneyFlowData, the journey must be active and the visit arrived and
        /// not departed. Example: an active journey whose current visit has HasDeparted true adds
        /// no item.
        /// </summary>
        private void BuildDustEmissionsLogMenuOnSiteSideMenu(PageMenu pageMenu)
        {
            var journey = _app.TmcUserSession.JourneyFlowData?.Journey;
            if (_app.TmcUserSession.JourneyFlowData != null && (journey == null || !journey.IsActive))
                return;

            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (_app.TmcUserSession.JourneyFlowData != null && (siteVisit == null || !siteVisit.HasArrived || siteVisit.HasDeparted))
                return;

            AddDustEmissionsLogMenuItem(pageMenu, DustEmissionsLogTaskName, Strings.DustEmissionsLog, journey, siteVisit);
        }

        /// <summary>
        /// Uses the "Default" outcome on the site flow's ClauseSite step. When that flow has no
        /// such step, nothing happens.
        /// </summary>
        public void CompleteSiteClause()
        {
            var siteFlow = FindSiteFlowForSiteVisit(_app.TmcUserSession.JourneyFlowData.CurrentSiteVisit.JourneyDropId);
            var clauseStep = siteFlow.Steps.FirstOrDefault(x => x.Id == $"ClauseSite");
            clauseStep?.CompleteStep("Default");
        }

        /// <summary>
        /// Searches only one level deep, through sequential step groups for child-flow steps whose
        /// child workflow is a SiteFlow; returns null when nothing matches the drop id. The journey
        /// may lie under a flow pushed over it, such as the site clause flow.
        /// </summary>
        public SiteFlow FindSiteFlowForSiteVisit(int journeyDropId)
        {
            // The current workflow is searched first, then each workflow in WorkflowStack in its
            // enumeration order. The first SiteFlow whose drop id matches wins.
            foreach (var step in _app.WorkflowStack.Prepend(_app.CurrentWorkflow).SelectMany(x => x.Steps))
            {
                var sequence = step as SequentialStepGroupStep;
                // Steps that are not sequential groups, and empty groups, cannot hold a site flow.
                if (sequence?.Steps == null || sequence.Steps.Count == 0)
                    continue;
                foreach (var childFlowStep in sequence.Steps)
                {
                    if (!(childFlowStep is ChildFlowStep childWorkFlowStep))
                        continue;
                    if (!(childWorkFlowStep.ChildWorkflow is SiteFlow siteFlow))
                        continue;
                    if (siteFlow.SiteVisit.JourneyDropId == journeyDropId)
                    {
                        return siteFlow;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Shown only while a journey exists and is active. The workflow builder is resolved from
        /// the container when the item is tapped.
        /// </summary>
        private void BuildJourneyInformationMenuItem(PageMenu pageMenu)
        {
            if (_app.TmcUserSession.JourneyFlowData?.Journey == null ||
                !_app.TmcUserSession.JourneyFlowData.Journey.IsActive)
                return;

            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.JourneyInformation,
                    new Command(() =>
                    {
                        var workflow = IoC.ServiceLocator.Resolve<WorkflowBuilder>().CreateJourneyInformationFlow();
                        _app.PushWorkflow(workflow);
                    })));
        }

        /// <summary>
        /// Hidden on the step whose Id is "OrderDetailsPage"; shown on every other step carrying
        /// this tag.
        /// </summary>
        private void BuildCancelOrderWorkFlowMenuItem(PageMenu pageMenu)
        {
            if (_app.CurrentWorkflow.CurrentStep.Id == "OrderDetailsPage")
                return;

            // The method named here is bound to OrderLogic by the EventTrigger built when the item
            // is tapped.
            BuildCancelClickAndCollectWorkFlowMenuItem(pageMenu, "TriggerCancelOrderAsync");
        }

        /// <summary>
        /// A tap asks for confirmation first. After that, the current workflow runs the OrderLogic
        /// trigger, and it is cancelled only when the trigger returns true; a declined prompt or a
        /// false result leaves it running.
        /// </summary>
        private void BuildCancelClickAndCollectWorkFlowMenuItem(PageMenu pageMenu, string triggerMethodName)
        {
            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.CancelWorkflow,
                    new Command(async () =>
                    {
                        if (!await _alertService.DisplayAreYouSureAlert(Strings.TitleCancelWorkflow))
                            return;

                        var eventTrigger = new EventTrigger()
                        {
                            EventHandler = new MethodInfo() { DeclaringType = typeof(OrderLogic), MethodName = triggerMethodName }
                        };

                        // Reads _app.CurrentWorkflow at tap time, so the trigger runs against
                        // whatever workflow is current then.
                        var result = await _app.CurrentWorkflow.ExecuteTrigger(eventTrigger);
                        if (!result)
                            return;

                        _app.CancelWorkflow();
                    })));
        }

        /// <summary>
        /// Added with no condition. A tap hands the whole log-off to ITmcLogoffLogic.
        /// </summary>
        private void BuildOnShiftLogOffMenuItem(PageMenu pageMenu)
        {
            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.Logoff,
                    new Command(async () =>
                    {
                        await IoC.ServiceLocator.Resolve<ITmcLogoffLogic>().DriverLogoffAsync();
                    })));
        }

        /// <summary>
        /// Shown only while the current step's view model type is exactly OrdersViewModel; a
        /// subclass does not match.
        /// </summary>
        private void BuildLogOffMenuItem(PageMenu pageMenu)
        {
            if (_app.CurrentWorkflow.CurrentStep.ViewModelType != typeof(OrdersViewModel))
                return;

            // Captured by both lambdas below. The first tap sets it to false, so the command's
            // CanExecute predicate returns false after that. The flag belongs to this one menu
            // build; a rebuilt menu starts at true again.
            var canLogout = true;

            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.Logoff,
                    new Command(async () =>
                    {
                        canLogout = false;
                        var ssoClient = IoC.ServiceLocator.Resolve<ISsoClient>();
                        // With SSO enabled, log-off goes through the SSO client. Otherwise,
                        // completing the current step on the orders screen performs it.
                        if (ssoClient.IsSsoEnabled)
                            ssoClient.LogOff();
                        else
                            await _app.CurrentWorkflow.CurrentStep.CompleteStep();

                        // Runs after either log-off path. Non-persistent data is cleared, then the
                        // state manager may switch the host system from the settings file and,
                        // through the callback, restart the workflow startup.
                        ClearNativeDatabaseHelper.ClearNonPersistentData();
                        IoC.ServiceLocator.Resolve<StateManager>()
                            .UpdateHostSystemFromSettingsFileIfRequired(OnHostSystemSettingsUpdated);
                    }, () => canLogout)));
        }

        private void OnHostSystemSettingsUpdated()
        {
            _workflowStartup.Start();
        }

        /// <summary>
        /// The task definition is looked up when the menu is built, and no item is added if it is
        /// missing. The journey and site visit passed in are captured then too. Each tap builds a
        /// new TaskResultContainer and TaskFlow around them.
        /// </summary>
        private void AddSiloMenuItem(PageMenu pageMenu, string taskName, string menuName, Data.SmartFlow.Journey currentJourney, Data.SmartFlow.SiteVisit currentSiteVisit)
        {
            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var siloTask = taskHelper.GetTaskFromName(taskName);
            if (siloTask == null)
                return;

            pageMenu.MenuItems.Add(
                new MenuItem(
                    menuName,
                    new Command(() =>
                    {
                        var taskData = new TaskFlow.Data
                        {
                            TaskDefinition = siloTask,
                            Journey = currentJourney,
                            SiteVisit = currentSiteVisit,
                        };
                        var taskResultContainer = new TaskResultContainer(siloTask);
                        var taskFlow = new TaskFlow(taskData, taskResultContainer);
                        _app.PushWorkflow(taskFlow);
                    })));
        }

        /// <summary>
        /// Follows the same pattern as AddSiloMenuItem: lookup at build time, values captured, and
        /// a new TaskFlow pushed on each tap.
        /// </summary>
        private void AddDustEmissionsLogMenuItem(PageMenu pageMenu, string taskName, string menuName, Data.SmartFlow.Journey currentJourney, Data.SmartFlow.SiteVisit currentSiteVisit)
        {
            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var logTask = taskHelper.GetTaskFromName(taskName);
            if (logTask == null)
                return;

            pageMenu.MenuItems.Add(
                new MenuItem(
                    menuName,
                    new Command(() =>
                    {
                        var taskData = new TaskFlow.Data
                        {
                            TaskDefinition = logTask,
                            Journey = currentJourney,
                            SiteVisit = currentSiteVisit,
                        };
                        var taskResultContainer = new TaskResultContainer(logTask);
                        var taskFlow = new TaskFlow(taskData, taskResultContainer);
                        _app.PushWorkflow(taskFlow);
                    })));
        }

        /// <summary>
        /// Uses the same rules as the dust emissions log. With no JourneyFlowData the item is still
        /// added, with a null journey and site visit.
        /// </summary>
        private void BuildMultiSiloDeliveryMenuItem(PageMenu pageMenu)
        {
            var journey = _app.TmcUserSession.JourneyFlowData?.Journey;
            if (_app.TmcUserSession.JourneyFlowData != null && (journey == null || !journey.IsActive))
                return;

            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (_app.TmcUserSession.JourneyFlowData != null && (siteVisit == null || !siteVisit.HasArrived || siteVisit.HasDeparted))
                return;

            AddSiloMenuItem(pageMenu, "Multi Silo Delivery", Strings.MultiSiloDelivery, journey, siteVisit);
        }

        /// <summary>
        /// Only a present JourneyFlowData can exclude the item. Without one the check passes, and
        /// the item is added with null journey and site visit.
        /// </summary>
        private void BuildMultiSiloDeliveryMenuItemNotFirstOrLast(PageMenu pageMenu)
        {
            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (_app.TmcUserSession.JourneyFlowData != null && (siteVisit == null || siteVisit.IsFirstOrLastSiteVisit))
                return;

            BuildMultiSiloDeliveryMenuItem(pageMenu);
        }

        /// <summary>
        /// Shown only when there is no JourneyFlowData at all. The task then runs with no journey
        /// or site visit.
        /// </summary>
        private void BuildMultiSiloDeliveryMenuItemNotOnJourney(PageMenu pageMenu)
        {
            if (_app.TmcUserSession.JourneyFlowData != null)
                return;

            AddSiloMenuItem(pageMenu, "Multi Silo Delivery", Strings.MultiSiloDelivery, null, null);
        }

        /// <summary>
        /// Uses the same journey and site-visit rules as BuildMultiSiloDeliveryMenuItem, but looks
        /// up the "Silo Alarm Override" task.
        /// </summary>
        private void BuildSiloAlarmOverrideMenuItem(PageMenu pageMenu)
        {
            var journey = _app.TmcUserSession.JourneyFlowData?.Journey;
            if (_app.TmcUserSession.JourneyFlowData != null && (journey == null || !journey.IsActive))
                return;

            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (_app.TmcUserSession.JourneyFlowData != null && (siteVisit == null || !siteVisit.HasArrived || siteVisit.HasDeparted))
                return;

            AddSiloMenuItem(pageMenu, "Silo Alarm Override", Strings.SiloAlarmOverride, journey, siteVisit);
        }

        /// <summary>
        /// As in the multi-silo variant, missing JourneyFlowData lets the item through; with
        /// journey data, first and last visits are excluded.
        /// </summary>
        private void BuildSiloAlarmOverrideNotFirstOrLastMenuItem(PageMenu pageMenu)
        {
            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (_app.TmcUserSession.JourneyFlowData != null && (siteVisit == null || siteVisit.IsFirstOrLastSiteVisit))
                return;

            BuildSiloAlarmOverrideMenuItem(pageMenu);
        }

        /// <summary>
        /// Shown only without JourneyFlowData, with null journey and site visit.
        /// </summary>
        private void BuildSiloAlarmOverrideMenuItemNotOnJourney(PageMenu pageMenu)
        {
            if (_app.TmcUserSession.JourneyFlowData != null)
                return;

            AddSiloMenuItem(pageMenu, "Silo Alarm Override", Strings.SiloAlarmOverride, null, null);
        }

        /// <summary>
        /// Stricter than the other silo items: it needs an active journey and an arrived, not
        /// departed, visit, so no JourneyFlowData means no item. It builds its TaskFlow inline
        /// instead of through AddSiloMenuItem, with the same capture-at-build-time behaviour.
        /// </summary>
        private void BuildSiloDiscOverrideMenuItem(PageMenu pageMenu)
        {
            var currentJourney = _app.TmcUserSession.JourneyFlowData?.Journey;
            if (currentJourney == null || !currentJourney.IsActive)
                return;

            var currentSiteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (currentSiteVisit == null || !currentSiteVisit.HasArrived || currentSiteVisit.HasDeparted)
                return;

            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var siloTask = taskHelper.GetTaskFromName("Silo Disk Override");
            if (siloTask == null)
                return;

            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.SiloDiscOverride,
                    new Command(() =>
                    {
                        var taskData = new TaskFlow.Data
                        {
                            TaskDefinition = siloTask,
                            Journey = currentJourney,
                            SiteVisit = currentSiteVisit,
                        };
                        var taskResultContainer = new TaskResultContainer(siloTask);
                        var taskFlow = new TaskFlow(taskData, taskResultContainer);
                        _app.PushWorkflow(taskFlow);
                    })));
        }

        /// <summary>
        /// Needs a current site visit that is neither first nor last; without journey data there is
        /// no item.
        /// </summary>
        private void BuildSiloDiscOverrideMenuItemNotFirstOrLast(PageMenu menuViewModel)
        {
            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (siteVisit == null || siteVisit.IsFirstOrLastSiteVisit)
                return;

            BuildSiloDiscOverrideMenuItem(menuViewModel);
        }

        /// <summary>
        /// Needs an active journey and a current site visit that has been arrived at and not
        /// departed. The "Take 5" task definition must exist.
        /// </summary>
        private void BuildTake5(PageMenu pageMenu)
        {
            var currentJourney = _app.TmcUserSession.JourneyFlowData?.Journey;
            if (currentJourney == null || !currentJourney.IsActive)
                return;

            var currentSiteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (currentSiteVisit == null || !currentSiteVisit.HasArrived || currentSiteVisit.HasDeparted)
                return;

            var taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();
            var take5Task = taskHelper.GetTaskFromName("Take 5");
            if (take5Task == null)
                return;

            pageMenu.MenuItems.Add(
                new MenuItem(
                    Strings.Take5,
                    new Command(() =>
                    {
                        var taskData = new TaskFlow.Data
                        {
                            TaskDefinition = take5Task,
                            Journey = currentJourney,
                            SiteVisit = currentSiteVisit,
                        };
                        var taskResultContainer = new TaskResultContainer(take5Task);
                        var taskFlow = new TaskFlow(taskData, taskResultContainer);
                        _app.PushWorkflow(taskFlow);
                    })));
        }

        /// <summary>
        /// Without a current site visit, or on the first or last visit, no Take 5 item is added.
        /// </summary>
        private void BuildTake5NotFirstOrLast(PageMenu menuViewModel)
        {
            var siteVisit = _app.TmcUserSession.JourneyFlowData?.CurrentSiteVisit;
            if (siteVisit == null || siteVisit.IsFirstOrLastSiteVisit)
                return;

            BuildTake5(menuViewModel);
        }

        /// <summary>
        /// A new tag needs an entry here and a case in BuildMenu. Without the entry it is filtered
        /// out; without the case it adds nothing.
        /// </summary>
        private static string[] BuildAvailableMenuTags()
        {
            return new[]
            {
                TagCancelOrderWorkFlow,
                TagClauseSite,
                TagClauseSiteNotFirstOrLast,
                TagDefault,
                TagJourneyInformation,
                TagLogOff,
                TagMultiSiloDelivery,
                TagMultiSiloDeliveryNotFirstOrLast,
                TagMultiSiloDeliveryNotOnJourney,
                TagOnShiftLogOff,
                TagSiloDiscOverride,
                TagSiloDiscOverrideNotFirstOrLast,
                TagSiloAlarmOverride,
                TagSiloAlarmOverrideNotFirstOrLast,
                TagSiloAlarmOverrideNotOnJourney,
                TagTake5NotFirstOrLast,
                TagDustEmissionsLog,
                TagConfigureVehicle
            };
        }

        /// <summary>
        /// Returns an empty array when both lists are null or empty. Otherwise it takes whichever
        /// list applies (step tags if any exist) and keeps only whitelisted tags, without
        /// duplicates. A non-empty step list that is all unknown tags gives an empty result; it
        /// does not fall back to the workflow's tags.
        /// </summary>
        private string[] RetrieveValidMenuTags(IReadOnlyCollection<string> stepMenuTags, IReadOnlyCollection<string> workflowMenuTags)
        {
            if ((stepMenuTags == null || stepMenuTags.Count == 0) && (workflowMenuTags == null || workflowMenuTags.Count == 0))
                return Array.Empty<string>();

            return stepMenuTags != null && stepMenuTags.Count > 0
                ? stepMenuTags.Intersect(_availableMenuTags).ToArray()
                : workflowMenuTags.Intersect(_availableMenuTags).ToArray();
        }
    }
}
