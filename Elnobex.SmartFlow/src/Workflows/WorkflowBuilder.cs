/*
 * Turns workflow definitions from the workflow reader into runnable flows. Before returning a
 * flow, it sets each step's data source and config and attaches any child flows. BuildFlow picks
 * the primary flow from a per-host preference: the aggregates name gives a bulk loading or bulk
 * delivery flow chosen by route class id, the order name gives the order flow, and any other name
 * is read as a plain definition. Bulk and standard site flows nest further flows built here, such
 * as barcode entry, clause and previous goods flows, and several of these get a data upload step
 * appended. Every read passes the active host system id and this class's assembly.
 */
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Helpers;
using Elnobex.Mobile.Core.Templates;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Workflow.StepResults;
using Elnobex.SmartFlow.Admin;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elnobex.Mobile.Barcode;
using Elnobex.SmartFlow.ViewModels;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Workflows
{
    public class WorkflowBuilder
    {
        /// <summary>
        /// These names are compared against the lowercased preference value, so the stored name may
        /// use any casing.
        /// </summary>
        public const string AggregatesFlow = "aggregatesflow";
        public const string OrderFlow = "orderflow";
        public const string PermissionRationaleFlow = "PermissionRationaleFlow";

        /// <summary>
        /// The only two route class ids that BuildAggregatesFlow accepts; any other id throws.
        /// </summary>
        private const int RouteClassIdLoading = 5;
        private const int RouteClassIdDelivery = 6;

        private readonly IWorkflowReader _workflowReader;
        private readonly IHostSystemProvider _hostSystemProvider;
        private readonly ISmartflowApp _app;
        private readonly IPreferencesWrapper _preferencesWrapper;
        private readonly IWorkflowCache _workflowCache;
        private readonly IWorkflowResourceManager _workflowResourceManager;
        private readonly ITaskHelper _taskHelper;

        /// <summary>
        /// Assembly of this object's runtime type, passed to every ReadWorkflow call made here.
        /// </summary>
        private Assembly CurrentAssembly { get; }

        /// <summary>
        /// Dependencies are resolved once here and held for the builder's lifetime.
        /// </summary>
        public WorkflowBuilder()
        {
            _workflowReader = IoC.ServiceLocator.Resolve<IWorkflowReader>();
            _hostSystemProvider = IoC.ServiceLocator.Resolve<IHostSystemProvider>();
            _app = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            _preferencesWrapper = IoC.ServiceLocator.Resolve<IPreferencesWrapper>();
            _workflowCache = IoC.ServiceLocator.Resolve<IWorkflowCache>();
            _workflowResourceManager = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();
            _taskHelper = IoC.ServiceLocator.Resolve<ITaskHelper>();

            CurrentAssembly = Assembly.GetAssembly(GetType());
        }

        /// <summary>
        /// Resolves Workflow JSON from workflow name prefs and returns Worklfow object
        /// </summary>
        /// <returns> Workflow </returns>
        public Workflow BuildFlow()
        {
            // Passes route class id 0, which the aggregates branch does not accept, so this
            // overload throws when the primary flow is the aggregates flow; the other flows ignore
            // the id.
            return BuildFlow(0);
        }
        public Workflow BuildFlow(int routeClassId)
        {
            // The preference is stored per active host system. The default case passes the raw
            // value, not the lowercased one, to the generic reader.
            var workflowName = _preferencesWrapper.Get("Workflow.PrimaryFlow.Name", string.Empty, _hostSystemProvider.ActiveSystemId);
            switch (workflowName.ToLowerInvariant())
            {
                case AggregatesFlow:
                    return BuildAggregatesFlow(routeClassId);
                case OrderFlow:
                    return BuildOrderFlow();
                default:
                    return BuildGenericFlow(workflowName);
            }
        }

        /// <summary>
        /// Resolves Workflow JSON from provided workflow name and returns Worklfow object
        /// </summary>
        /// <param name="workflowName">Name of the workflow to resolve</param>
        /// <returns> Workflow </returns>
        public Workflow BuildFlow(string workflowName)
        {
           // Skips both the preference lookup and the special-case names, so a name such as
           // orderflow is read here as a plain definition without the order flow's data wiring.
           return BuildGenericFlow(workflowName);
        }

        public Workflow BuildGenericFlow(string workflowName)
        {
            // Returns the flow as the reader builds it. Unlike the Create methods, nothing here
            // assigns step data sources.
            return _workflowReader.ReadWorkflow(workflowName, _hostSystemProvider.ActiveSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);
        }

        private Workflow BuildAggregatesFlow(int routeClassId)
        {
            // Example: route class id 5 builds the bulk loading flow, 6 builds the bulk delivery
            // flow, and 0 or 7 throws InvalidOperationException.
            switch (routeClassId)
            {
                case RouteClassIdLoading:
                    return CreateBulkLoadingFlow();
                case RouteClassIdDelivery:
                    return CreateBulkDeliveryFlow();
                default:
                    throw new InvalidOperationException("Unhandled Route Class Id");
            }
        }

        private Workflow CreateBulkLoadingFlow()
        {
            var bulkLoadingFlow = (BulkLoadingFlow)_workflowReader.ReadWorkflow("BulkLoadingFlow", _hostSystemProvider.ActiveSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);

            // Loading data comes from the journey's second site visit, that visit's first
            // consignment and that consignment's first detail. The journey therefore needs at
            // least two visits, and each list at least one entry.
            bulkLoadingFlow.BulkLoadFlowData.LoadingSiteVisit = bulkLoadingFlow.CurrentJourney.SiteVisits[1];
            bulkLoadingFlow.BulkLoadFlowData.LoadingConsignment = bulkLoadingFlow.BulkLoadFlowData.LoadingSiteVisit.Consignments[0];
            bulkLoadingFlow.BulkLoadFlowData.LoadingDetail = bulkLoadingFlow.BulkLoadFlowData.LoadingConsignment.Details[0];

            // Example: Info1 'A', Info2 'B' and Info3 'C' give 'A\r\nB\r\nC', one line per field.
            bulkLoadingFlow.BulkLoadFlowData.ProductInfo = bulkLoadingFlow.BulkLoadFlowData.LoadingDetail.Info1 + "\r\n" + bulkLoadingFlow.BulkLoadFlowData.LoadingDetail.Info2 + "\r\n" + bulkLoadingFlow.BulkLoadFlowData.LoadingDetail.Info3;

            var previousGoodsText = _workflowResourceManager.GetString("PreviousGoods1Text");
            // The resource text is used as a format string, and the loading detail ref fills its
            // first placeholder.
            bulkLoadingFlow.BulkLoadFlowData.PreviousGoodsText = string.Format(previousGoodsText, bulkLoadingFlow.BulkLoadFlowData.LoadingDetail.DetailRef);


            foreach (var step in bulkLoadingFlow.Steps)
            {
                // Site list steps get the journey, notes steps get the journey's notes plus the
                // loading data, and every other step gets the loading data. The step's Config must
                // already be of the cast type, or the cast throws.
                if( step.ViewModelType == typeof(SiteListViewModel))
                {
                    ((SiteListViewModel.SiteListPageConfig)step.Config).Journey = bulkLoadingFlow.CurrentJourney;
                    step.DataSource = bulkLoadingFlow.CurrentJourney;
                }
                else if (step.ViewModelType == typeof(NotesPageViewModel))
                {
                    ((NotesPageViewModel.NotesConfig)step.Config).Notes = bulkLoadingFlow.CurrentJourney.GetNotesList(false);
                    step.DataSource = bulkLoadingFlow.BulkLoadFlowData;
                }
                else
                {
                    step.DataSource = bulkLoadingFlow.BulkLoadFlowData;
                }

                // This check is separate from the view model branch above, so one step can receive
                // both a data source and a child flow. A matching step must be a ChildFlowStep, or
                // the cast throws.
                if(step.Id == BulkLoadingFlow.StepIds.PreviousGoodsFlow)
                {
                    var previousGoodsChildFlow = CreatePreviousGoodsCheckFlow(bulkLoadingFlow);
                    ((ChildFlowStep)step).ChildWorkflow = previousGoodsChildFlow;
                }
                else if(step.Id == BulkLoadingFlow.StepIds.SiloArrival1)
                {
                    // Barcodes are checked against the loading detail ref. The override task name
                    // falls back to Supervisor when no task named Silo BC Override exists.
                    var barcodeFlowData = new BarcodeEntryFlow.BarcodeEntryFlowData()
                    {
                        BarcodeScanPageTitle = _workflowResourceManager.GetString("SiloArrival1"),
                        BarcodeScanPageHeader = _workflowResourceManager.GetString("ScanSilo"),
                        BarcodeScanPageIncorrectScanMessage = _workflowResourceManager.GetString("SiloArrivalInvalidBarcodeScanned"),
                        PinPageTitle = _workflowResourceManager.GetString("SupervisorPin"),
                        PinPageHeader = _workflowResourceManager.GetString("SupervisorOverridePassword"),
                        ManualBarcodeEntryPageTitle = _workflowResourceManager.GetString("SiloArrival1"),
                        ManualBarcodeEntryPageHeader = _workflowResourceManager.GetString("SiloManualEntryHeader"),
                        ManualBarcodeEntryPageIncorrectBarcodeMessage = _workflowResourceManager.GetString("SiloArrivalInvalidBarcodeScanned"),
                        ValidBarcode = bulkLoadingFlow.BulkLoadFlowData.LoadingDetail.DetailRef,
                        CalendarEntryTaskName = _taskHelper.GetTaskFromName("Silo BC Override") != null ? "Silo BC Override" : "Supervisor",
                        EnableInfoButton = true
                    };
                    // The barcode child flow is tied to the second site visit, the same visit the
                    // loading data came from, and a data upload step is added to its end.
                    var childFlow = new BarcodeEntryFlow(barcodeFlowData, bulkLoadingFlow.CurrentJourney, bulkLoadingFlow.CurrentJourney.SiteVisits[1]);
                    childFlow.AddStep(DataUploadStepHelper.DataUploadStep());
                    ((ChildFlowStep)step).ChildWorkflow = childFlow;
                }
            }

            return bulkLoadingFlow;
        }

        /// <summary>
        /// Uses the parent's BulkLoadFlowData both as the flow's data and as every step's data
        /// source, but takes the journey's first site visit rather than the second one used for
        /// loading.
        /// </summary>
        private PreviousGoodsCheckFlow CreatePreviousGoodsCheckFlow(BulkLoadingFlow journeyFlow)
        {
            var flow = (PreviousGoodsCheckFlow)_workflowReader.ReadWorkflow("PreviousGoodsCheckFlow", _hostSystemProvider.ActiveSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);
            flow.Data = journeyFlow.BulkLoadFlowData;
            flow.Journey = journeyFlow.CurrentJourney;
            flow.SiteVisit = journeyFlow.CurrentJourney.SiteVisits[0];
            foreach (var step in flow.Steps)
            {
                step.DataSource = journeyFlow.BulkLoadFlowData;
            }

            // Added after the loop, so this upload step keeps the data source it was created with.
            flow.AddStep(DataUploadStepHelper.DataUploadStep());
            return flow;
        }

        private Workflow CreateBulkDeliveryFlow()
        {
            var bulkDeliveryFlow = (BulkDeliveryFlow)_workflowReader.ReadWorkflow("BulkDeliveryFlow", _hostSystemProvider.ActiveSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);

            foreach (var step in bulkDeliveryFlow.Steps)
            {
                // Site list steps get the journey, the product info step gets a view of the second
                // site visit's first consignment, and every other step gets the journey flow data.
                if( step.ViewModelType == typeof(SiteListViewModel))
                {
                    ((SiteListViewModel.SiteListPageConfig)step.Config).Journey = bulkDeliveryFlow.CurrentJourney;
                    step.DataSource = bulkDeliveryFlow.CurrentJourney;
                }
                else if( step.Id == BulkDeliveryFlow.StepIds.ProductInfoStepId)
                {
                    // The null-conditional chain yields a null consignment when the second visit
                    // or its consignment list is null, or when that list is empty. Indexing still
                    // needs at least two visits.
                    step.DataSource = new ProductInfoViewData (bulkDeliveryFlow.CurrentJourney.SiteVisits[1]?.Consignments?.FirstOrDefault());
                }
                else
                {
                    step.DataSource = bulkDeliveryFlow.JourneyFlowData;
                }
            }

            // Per-site flows are attached only when the definition contains the site group step,
            // and that step must be a StepGroupStep.
            var siteGroupStep = (StepGroupStep)bulkDeliveryFlow.Steps.FirstOrDefault(x => x.Id == BulkDeliveryFlow.StepIds.SiteGroupStepId);
            if (siteGroupStep != null)
            {
                // Visits are walked in list order, and the first and last visits return null. For
                // four visits, only the middle two get a child flow step, each with a plain
                // Default result.
                foreach (var siteVisit in bulkDeliveryFlow.CurrentJourney.SiteVisits)
                {
                    var childFlow = CreateBulkDeliverySiteFlow(bulkDeliveryFlow, siteVisit);
                    if (childFlow != null)
                    {
                        siteGroupStep.AddStep(new ChildFlowStep()
                        {
                            ChildWorkflow = childFlow,
                            Results = new Dictionary<string, StepResult>
                            {
                                {
                                    "Default",new StepResult()
                                }
                            }
                        });
                    }
                }
            }

            return bulkDeliveryFlow;
        }

        /// <summary>
        /// Returns null for the first or last site visit, which the caller treats as no flow to
        /// add.
        /// </summary>
        public BulkDeliverySiteFlow CreateBulkDeliverySiteFlow(BulkDeliveryFlow journeyFlow, SiteVisit siteVisit)
        {
            if (siteVisit.IsFirstOrLastSiteVisit)
            {
                return null;
            }

            var flow = (BulkDeliverySiteFlow) _workflowReader.ReadWorkflow("BulkDeliverySiteFlow", _hostSystemProvider.ActiveSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);
            flow.SiteVisit = siteVisit;
            flow.Data.Initialise(journeyFlow.CurrentJourney, siteVisit);

            // Each override task name falls back to Supervisor when the task helper finds no task
            // with the specific name.
            var calendarTaskNameSiteBCOverride = _taskHelper.GetTaskFromName("Site BC Override") != null ? "Site BC Override" : "Supervisor";
            var calendarTaskNameProductBCOverride = _taskHelper.GetTaskFromName("Product BC Override") != null ? "Product BC Override" : "Supervisor";

            foreach (var step in flow.Steps)
            {
                if (step.Id == BulkDeliverySiteFlow.StepIds.ClauseSiteStepId)
                {
                    var config = new ClauseCodeViewModel.ClauseCodeConfig()
                    {
                        ClauseSelectionTitle = _workflowResourceManager.GetString("ClauseSite"),
                        ClauseCodesFilterOptions = GetSiteClauseFilterOptions(),
                        ResultContainer = flow.SiteVisitClauseCodeResult,
                        Group2Title = _workflowResourceManager.GetString("Reason")
                    };
                    // The clause child flow's steps read the session's journey flow data, not this
                    // site's data, and a data upload step is added after them.
                    var childFlow = CreateClauseFlow("ClauseFlow", config, _app.TmcUserSession.JourneyFlowData);
                    childFlow.AddStep(DataUploadStepHelper.DataUploadStep());
                    ((ChildFlowStep)step).ChildWorkflow = childFlow;
                }
                else if (step.Id == BulkDeliverySiteFlow.StepIds.SiteArrivalScan)
                {
                    var barcodeFlowData = new BarcodeEntryFlow.BarcodeEntryFlowData()
                    {
                        BarcodeScanPageTitle = _workflowResourceManager.GetString("SiteArrival"),
                        BarcodeScanPageHeader = _workflowResourceManager.GetString("SiteArrivalScanHeader"),
                        BarcodeScanPageIncorrectScanMessage = _workflowResourceManager.GetString("SiteArrivalInvalidBarcodeScanned"),
                        PinPageTitle = _workflowResourceManager.GetString("SupervisorPin"),
                        PinPageHeader = _workflowResourceManager.GetString("SupervisorOverridePassword"),
                        ManualBarcodeEntryPageTitle = _workflowResourceManager.GetString("SiteArrival"),
                        ManualBarcodeEntryPageHeader = _workflowResourceManager.GetString("SiteCheckHeader"),
                        ManualBarcodeEntryPageIncorrectBarcodeMessage = _workflowResourceManager.GetString("SiteArrivalInvalidBarcodeScanned"),
                        ValidBarcode = siteVisit.Site.Info2,
                        CalendarEntryTaskName = calendarTaskNameSiteBCOverride,
                        EnableInfoButton = false
                    };

                    // Scans in this child flow are checked against the site's Info2 value.
                    var childFlow = new BarcodeEntryFlow(barcodeFlowData, journeyFlow.JourneyFlowData.Journey, siteVisit);
                    childFlow.MenuTags = new[] { "Default", "JourneyInformation", "ClauseSite", "SiloDiscOverride", "MultiSiloDelivery", "SiloAlarmOverride" };
                    ((ChildFlowStep)step).ChildWorkflow = childFlow;
                }
                else if (step.Id == BulkDeliverySiteFlow.StepIds.ProductCheckScan)
                {
                    // A site visit with no consignments leaves ValidBarcode null. Otherwise the
                    // first detail of the first consignment supplies it, which needs that
                    // consignment to have at least one detail.
                    var barcodeFlowData = new BarcodeEntryFlow.BarcodeEntryFlowData()
                    {
                        BarcodeScanPageTitle = _workflowResourceManager.GetString("ProductCheck"),
                        BarcodeScanPageHeader = _workflowResourceManager.GetString("ProductCheckScanHeader"),
                        BarcodeScanPageIncorrectScanMessage = _workflowResourceManager.GetString("ProductCheckInvalidBarcodeScanned"),
                        PinPageTitle = _workflowResourceManager.GetString("SupervisorPin"),
                        PinPageHeader = _workflowResourceManager.GetString("SupervisorOverridePassword"),
                        ManualBarcodeEntryPageTitle = _workflowResourceManager.GetString("ProductCheck"),
                        ManualBarcodeEntryPageHeader = _workflowResourceManager.GetString("ProductCheckManualHeader"),
                        ManualBarcodeEntryPageIncorrectBarcodeMessage = _workflowResourceManager.GetString("ProductCheckInvalidBarcodeScanned"),
                        ValidBarcode = siteVisit.Consignments.Count > 0 ? siteVisit.Consignments[0].Details[0].DetailRef : null,
                        CalendarEntryTaskName = calendarTaskNameProductBCOverride,
                        EnableInfoButton = true
                    };
                    var childFlow = new BarcodeEntryFlow(barcodeFlowData, journeyFlow.JourneyFlowData.Journey, siteVisit);
                    childFlow.MenuTags = new[] { "Default", "JourneyInformation", "ClauseSite", "SiloDiscOverride", "MultiSiloDelivery", "SiloAlarmOverride" };
                    childFlow.AddStep(DataUploadStepHelper.DataUploadStep());
                    ((ChildFlowStep)step).ChildWorkflow = childFlow;
                }

                // The data source is set after any child flow is attached: the depart-site step
                // gets journey-level data, and every other step gets this site's own flow data.
                if (step.Id == BulkDeliverySiteFlow.StepIds.DepartSiteStepId )
                {
                    step.DataSource = journeyFlow.JourneyFlowData;
                }
                else
                {
                    step.DataSource = flow.Data;
                }
            }

            // Added after the loop, so this upload step keeps the data source it was created with.
            flow.AddStep(DataUploadStepHelper.DataUploadStep());
            return flow;
        }

        /// <summary>
        /// The site flow definition name comes from a per-host preference rather than a fixed name.
        /// </summary>
        public SiteFlow CreateStandardSiteFlow(StandardJourneyFlow journeyFlow, SiteVisit siteVisit)
        {
            var hostSystemId = _hostSystemProvider.ActiveSystemId;
            var workflowName = _preferencesWrapper.Get("Workflow.SiteFlow.Name", string.Empty, hostSystemId);
            var flow = (SiteFlow)_workflowReader.ReadWorkflow(workflowName, hostSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);
            flow.SiteVisit = siteVisit;

            var suspendJourneyEnabled = _preferencesWrapper.Get("Journey.Suspend.Enabled", false, hostSystemId);

            foreach (var step in flow.Steps)
            {
                if (step.Id == "InTransitStep")
                {
                    // With suspend disabled the pause button is removed from the cached page
                    // definition, which changes it for every later use of that page too, and from
                    // its saved copy, which the cache is filled from again after a restart.
                    if (!suspendJourneyEnabled)
                    {
                        // Example: host 3, workflow SiteFlow and step InTransitStep give the cache
                        // key 3::SiteFlow::InTransitStep.
                        var pathToSiteFlowPage = $"{hostSystemId}::{step.Workflow.Name}::{step.Id}";
                        var pageDefinition = _workflowCache.Get<PageDefinition>(pathToSiteFlowPage);
                        if (pageDefinition != null)
                        {
                            // Buttons are matched by their localised text, so a button is removed
                            // only when its label equals the PauseJourney resource string.
                            pageDefinition.Buttons.RemoveAll(x => x.Text == _workflowResourceManager.GetString("PauseJourney"));
                            _workflowReader.CachePageDefinition(pathToSiteFlowPage, pageDefinition);
                        }
                    }
                }
                else if (step.Id == "ClauseSite")
                {
                    var config = new ClauseCodeViewModel.ClauseCodeConfig()
                    {
                        ClauseSelectionTitle = _workflowResourceManager.GetString("ClauseSite"),
                        ClauseCodesFilterOptions = GetSiteClauseFilterOptions(),
                        ResultContainer = flow.SiteVisitClauseCodeResult,
                        Group2Title = _workflowResourceManager.GetString("Reason")
                    };
                    var childFlow = CreateClauseFlow("ClauseFlow", config, _app.TmcUserSession.JourneyFlowData);
                    childFlow.AddStep(DataUploadStepHelper.DataUploadStep());
                    ((ChildFlowStep)step).ChildWorkflow = childFlow;
                }
                else if (step.Id == "ConsignmentList")
                {
                    // When the visit has no consignments, the list's child flow trigger is
                    // cleared, so the list page has no event for starting a child flow.
                    if (siteVisit.Consignments.Any() == false)
                    {
                        ((ListViewModel.ListPageConfig)step.Config).ChildFlowEventTrigger = null;
                    }
                }

                // Runs for every step, including the three handled above.
                step.DataSource = journeyFlow.JourneyFlowData;
            }

            flow.AddStep(DataUploadStepHelper.DataUploadStep());
            return flow;
        }

        /// <summary>
        /// A new options object is created on each call, so two clause configs never share one
        /// instance. It selects site-level codes and excludes clean, overage and default
        /// best-before codes.
        /// </summary>
        private ClauseCodesFilterOptions GetSiteClauseFilterOptions()
        {
            return new ClauseCodesFilterOptions()
            {
                ClauseCodeLevel = ClauseCodeLevel.Site,
                CleanFilterMethod = ClauseCodeFilterMethod.Exclude,
                OverageFilterMethod = ClauseCodeFilterMethod.Exclude,
                DefaultBestBeforeFilterMethod = ClauseCodeFilterMethod.Exclude
            };
        }

        /// <summary>
        /// Builds the order flow.
        /// </summary>
        /// <returns>The order flow.</returns>
        public Workflow BuildOrderFlow()
        {
            var flow = _workflowReader.ReadWorkflow("OrderFlow", _hostSystemProvider.ActiveSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);

            foreach (var step in flow.Steps)
            {
                // Every step reads the microservice session's order flow data. That data must be
                // set before this method is called, because the signature step dereferences its
                // Order.
                step.DataSource = _app.MicroServiceUserSession.OrderFlowData;
                if( step.Id == "AcceptanceSignature")
                {
                    var signatureConfig = (SignaturePageViewModel.SignaturePageConfig)step.Config;
                    signatureConfig.DefaultPrintedName = _app.MicroServiceUserSession.OrderFlowData.Order.CustomerName;
                    step.Config = signatureConfig;
                }
            }

            return flow;
        }

        public Workflow BuildTrailerAreaFlow()
        {
            return _workflowReader.ReadWorkflow("TrailerAreaFlow", _hostSystemProvider.ActiveSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);
        }

        /// <summary>
        /// Steps other than clause selection and image capture keep their deserialised config.
        /// Every step gets stepDataSource, which is null when the caller passes none.
        /// </summary>
        public ClauseFlow CreateClauseFlow(string workflowName, ClauseCodeViewModel.ClauseCodeConfig clauseCodeConfig, object stepDataSource = null)
        {
            var hostSystemId = _hostSystemProvider.ActiveSystemId;
            var flow = (ClauseFlow)_workflowReader.ReadWorkflow(workflowName, hostSystemId, CurrentAssembly, WorkflowHelper.DefaultWorkflowDeserializerSettings);

            foreach (var step in flow.Steps)
            {
                if (step.Id == ClauseFlow.StepIds.ClauseSelectionStepId)
                {
                    step.Config = clauseCodeConfig;
                }
                else if (step.Id == ClauseFlow.StepIds.CaptureImagesForClauseStepId)
                {
                    // Allows exactly one image per clause. The compression quality preference
                    // defaults to 80 when the host has no value set.
                    step.Config = new ImageCaptureViewModel.ImageCaptureViewModelConfig { MaximumNumberOfImages = 1, ImageCompressionQuality = _preferencesWrapper.Get("Consignment.Proof.Image.QualityPercent", 80, hostSystemId), ShowCapturedImageTotalCount = true };
                }

                step.DataSource = stepDataSource;
            }

            return flow;
        }

        public Workflow CreateJourneyInformationFlow()
        {
            // Falls back to StandardJourneyInformationFlow when the host has no name set. Every
            // step then reads the session's journey flow data.
            var workflowName = _preferencesWrapper.Get("Workflow.JourneyInformationFlow.Name", "StandardJourneyInformationFlow", _hostSystemProvider.ActiveSystemId);
            var flow = BuildGenericFlow(workflowName);

            foreach (var step in flow.Steps)
            {
                step.DataSource = _app.TmcUserSession.JourneyFlowData;
            }

            return flow;
        }
    }
}
