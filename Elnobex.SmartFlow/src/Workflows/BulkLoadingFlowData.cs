/*
 * Holds the state gathered while a bulk load is carried out: the site visit, consignment and
 * detail being loaded, checks on the product carried before, the silo number with its start and
 * end times, tare and gross weighings with their times and tally numbers, and three signature
 * results. Every property with a backing field raises change notification through SetProperty from
 * ObservableBase, so bound pages refresh when a step writes a value. The workflow resource manager
 * is resolved once in the constructor and is used only to format PreviousGoodsLoadingDetail.
 */
using System;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Workflows
{
    public class BulkLoadingFlowData : ObservableBase
    {
        /// <summary>
        /// Resolved from the service locator inside the constructor, so IWorkflowResourceManager
        /// must be registered in the container before any instance is created;
        /// PreviousGoodsLoadingDetail calls it on every read.
        /// </summary>
        private readonly IWorkflowResourceManager _resourceManager;

        public BulkLoadingFlowData()
        {
            _resourceManager = IoC.ServiceLocator.Resolve<IWorkflowResourceManager>();
            // The supervisor check starts as passed, while PreviousProductIsCompatible keeps the
            // bool default of false, so a failed supervisor check is recorded only when a step
            // sets it to false.
            PreviousProductSupervisorCheckPassed = true;
            // The three signature containers exist from construction, so steps can fill them
            // without null checks; their own properties are plain auto-properties and raise no
            // change notification when a whole container is replaced.
            CompleteLoadSignatureResult = new SignaturePageViewModel.SignatureResultContainer();
            SupervisorSignatureResult = new SignaturePageViewModel.SignatureResultContainer();
            DriverSignatureResult = new SignaturePageViewModel.SignatureResultContainer();
        }

        private SiteVisit _loadingSiteVisit;
        public SiteVisit LoadingSiteVisit
        {
            get => _loadingSiteVisit;
            set => SetProperty(ref _loadingSiteVisit, value);
        }

        private Consignment _loadingConsignment;
        public Consignment LoadingConsignment
        {
            get => _loadingConsignment;
            set => SetProperty(ref _loadingConsignment, value);
        }
        
        private bool _previousProductIsCompatible;
        public bool PreviousProductIsCompatible
        {
            get => _previousProductIsCompatible;
            set => SetProperty(ref _previousProductIsCompatible, value);
        }
        
        private string _previousProduct;
        public string PreviousProduct
        {
            get => _previousProduct;
            set => SetProperty(ref _previousProduct, value);
        }
        
        private string _previousGoodsText;
        public string PreviousGoodsText
        {
            get => _previousGoodsText;
            set => SetProperty(ref _previousGoodsText, value);
        }
        
        private bool _previousProductSupervisorCheckPassed;
        public bool PreviousProductSupervisorCheckPassed
        {
            get => _previousProductSupervisorCheckPassed;
            set => SetProperty(ref _previousProductSupervisorCheckPassed, value);
        }
        
        private string _siloNumber;
        public string SiloNumber
        {
            get => _siloNumber;
            set => SetProperty(ref _siloNumber, value);
        }

        /// <summary>
        /// DateTime fields are not nullable, so a stage that has not been timestamped reads as
        /// DateTime.MinValue rather than null; check for that before working out durations such as
        /// SiloEndDate minus SiloStartDate.
        /// </summary>
        private DateTime _siloStartDate;
        public DateTime SiloStartDate
        {
            get => _siloStartDate;
            set => SetProperty(ref _siloStartDate, value);
        }

        private DateTime _siloEndDate;
        public DateTime SiloEndDate
        {
            get => _siloEndDate;
            set => SetProperty(ref _siloEndDate, value);
        }

        private DateTime _vehicleTareWeightStartDate;
        public DateTime VehicleTareWeightStartDate
        {
            get => _vehicleTareWeightStartDate;
            set => SetProperty(ref _vehicleTareWeightStartDate, value);
        }

        private DateTime _vehicleTareWeightEndDate;
        public DateTime VehicleTareWeightEndDate
        {
            get => _vehicleTareWeightEndDate;
            set => SetProperty(ref _vehicleTareWeightEndDate, value);
        }

        /// <summary>
        /// Weights are kept as the entered strings with no parsing or validation here, so any
        /// comparison, such as gross against tare, must parse them first and handle null or
        /// non-numeric text.
        /// </summary>
        private string _vehicleTareWeight;
        public string VehicleTareWeight
        {
            get => _vehicleTareWeight;
            set => SetProperty(ref _vehicleTareWeight, value);
        }

        private string _vehicleTareWeightTallyNumber;
        public string VehicleTareWeightTallyNumber
        {
            get => _vehicleTareWeightTallyNumber;
            set => SetProperty(ref _vehicleTareWeightTallyNumber, value);
        }

        /// <summary>
        /// The PIN override start and end times form a separate pair from the tare weighing times,
        /// and each defaults to DateTime.MinValue on its own.
        /// </summary>
        private DateTime _vehicleTareWeightPINOverrideStartDate;
        public DateTime VehicleTareWeightPINOverrideStartDate
        {
            get => _vehicleTareWeightPINOverrideStartDate;
            set => SetProperty(ref _vehicleTareWeightPINOverrideStartDate, value);
        }

        private DateTime _vehicleTareWeightPINOverrideEndDate;
        public DateTime VehicleTareWeightPINOverrideEndDate
        {
            get => _vehicleTareWeightPINOverrideEndDate;
            set => SetProperty(ref _vehicleTareWeightPINOverrideEndDate, value);
        }

        private DateTime _vehicleGrossWeightStartDate;
        public DateTime VehicleGrossWeightStartDate
        {
            get => _vehicleGrossWeightStartDate;
            set => SetProperty(ref _vehicleGrossWeightStartDate, value);
        }

        private DateTime _vehicleGrossWeightEndDate;
        public DateTime VehicleGrossWeightEndDate
        {
            get => _vehicleGrossWeightEndDate;
            set => SetProperty(ref _vehicleGrossWeightEndDate, value);
        }

        private string _vehicleGrossWeight;
        public string VehicleGrossWeight
        {
            get => _vehicleGrossWeight;
            set => SetProperty(ref _vehicleGrossWeight, value);
        }

        private string _vehicleGrossWeightTallyNumber;
        public string VehicleGrossWeightTallyNumber
        {
            get => _vehicleGrossWeightTallyNumber;
            set => SetProperty(ref _vehicleGrossWeightTallyNumber, value);
        }
        
        /// <summary>
        /// PreviousGoodsLoadingDetail is computed from this value on each read and has no backing
        /// field.
        /// </summary>
        private Detail _loadingDetail;
        public Detail LoadingDetail
        {
            get => _loadingDetail;
            set => SetProperty(ref _loadingDetail, value);
        }

        /// <summary>
        /// Returns an empty string when LoadingDetail is null or its CustomerDetailRef is null,
        /// empty or whitespace; otherwise it puts the reference into the "PreviousGoods1Text"
        /// resource as format argument 0, so a reference of "C42" replaces {0} in that text with
        /// C42, and a resource with no {0} leaves the reference out.
        /// </summary>
        public string PreviousGoodsLoadingDetail => LoadingDetail != null && !string.IsNullOrWhiteSpace(LoadingDetail.CustomerDetailRef) ? string.Format(_resourceManager.GetString("PreviousGoods1Text"), LoadingDetail.CustomerDetailRef) : "";
        
        /// <summary>
        /// Steps are expected to fill in the instances built in the constructor; assigning a new
        /// container here bypasses notification to bound views.
        /// </summary>
        public SignaturePageViewModel.SignatureResultContainer CompleteLoadSignatureResult { get; set; }
        public SignaturePageViewModel.SignatureResultContainer SupervisorSignatureResult { get; set; }
        
        public SignaturePageViewModel.SignatureResultContainer DriverSignatureResult { get; set; }

        private string _productInfo;
        public string ProductInfo
        {
            get => _productInfo;
            set => SetProperty(ref _productInfo, value);
        }
    }
}
