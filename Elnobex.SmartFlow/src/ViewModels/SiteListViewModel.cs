/*
 * Lists the site visits of a journey taken from the step's SiteListPageConfig and moves the
 * workflow on from that list. The trigger command completes the step with any non-empty result the
 * view supplies. Choosing a site first writes data into two other steps of the same workflow,
 * found by the ids in the config. It then completes the step with the SiteDetail result so those
 * steps can show the data. With no journey the list is empty and the journey reference is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Elnobex.Mobile.Core;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Workflows;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.ViewModels
{
    public class SiteListViewModel : StepViewModelBase
    {
        public ICommand SiteInformationCommand { get; }
        public ICommand TriggerEventCommand { get; private set; }
        public IEnumerable<SiteVisit> SiteVisits { get; set; }

        public const string StepResultSiteDetail   = "SiteDetail";

        private readonly Step _step;
        private readonly string _detailStepId;
        private readonly string _productInfoStepId;
        private string _journeyReference;

        public SiteListViewModel(Step step, ViewModelParameter parms) : base (step, parms)
        {
            Title = Strings.SiteList;

            // The cast throws if the step carries any other config type.
            var config = (SiteListPageConfig) step.Config;
            _detailStepId = config.DetailStepId;
            _productInfoStepId = config.ProductInfoStepId;
            SiteVisits = config.Journey != null ? config.Journey.SiteVisits : new List<SiteVisit>();
            JourneyReference = config.Journey?.RouteId;
            _step = step;

            TriggerEventCommand = new Command<string>(async (trigger) => await OnTriggerEventCommand(trigger));

            SiteInformationCommand = new Command<SiteVisit>(async siteVisit => await ExecuteSiteInformationCommand(siteVisit));
        }

        private async Task OnTriggerEventCommand(string trigger)
        {
            // A null or empty trigger is ignored and IsBusy is left unchanged.
            if (string.IsNullOrEmpty(trigger))
            {
                return;
            }

            IsBusy = true;

            // Move on to the next step.
            await _step.CompleteStep(trigger);

            IsBusy = false;
        }

        public string JourneyReference 
        { 
            get { return _journeyReference; }
            set { SetProperty(ref _journeyReference, value); }
        }

        public class SiteListPageConfig : StepConfig
        {
            public SiteListPageConfig(Journey journey, string detailStepId, string productInfoStepId)
            {
                Journey = journey;
                DetailStepId = detailStepId;
                ProductInfoStepId = productInfoStepId;
            }

            public Journey Journey { get; set; }

            public string DetailStepId { get; set; }

            public string ProductInfoStepId { get; set; }
        }

        private async Task ExecuteSiteInformationCommand(SiteVisit siteVisit)
        {
            IsBusy = true;

            // Update the detail
            _step.Workflow.Steps.Single(x => x.Id == _detailStepId).DataSource = siteVisit;

            //Update the product info
            var productInfoViewData = new ProductInfoViewData();

            // Product data is filled only when the visit has at least one consignment and the
            // first one has details. In that case it takes the first consignment and its first
            // detail. Otherwise a fresh ProductInfoViewData is still assigned, so the product step
            // does not keep the previous visit's object.
            if (siteVisit.Consignments != null && siteVisit.Consignments.Any() && siteVisit.Consignments[0].Details.Any())
            {
                productInfoViewData.Consignment = siteVisit.Consignments.First();
                productInfoViewData.ConsignmentDetail = siteVisit.Consignments.First().Details.First();
            }

            // Single throws unless exactly one workflow step has the configured id. This holds for
            // both the detail lookup and the product info lookup.
            _step.Workflow.Steps.Single(x => x.Id == _productInfoStepId).DataSource = productInfoViewData;
            
            // Move on to the next step.
            await _step.CompleteStep(StepResultSiteDetail);

            IsBusy = false;
        }
    }
}
