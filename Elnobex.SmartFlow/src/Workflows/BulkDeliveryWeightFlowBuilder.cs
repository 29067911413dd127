/*
 * Builds one child weight flow step for each delivery site visit in the current journey. Each
 * child's FlowMode is chosen by looking at the delivery statuses of all visits together. BuildFlow
 * filters the visits and calls SetModes, which fills WeightModes in the same order. It then pairs
 * each visit with the mode at the same index. WeightModes remains readable after BuildFlow.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Workflows
{
    public class BulkDeliveryWeightFlowBuilder
    {
        private IList<SiteVisit> _deliveries = new List<SiteVisit>();

        public List<Step> BuildFlow()
        {
            var smartflowApp = IoC.ServiceLocator.Resolve<ISmartflowApp>();
            // Keeps visits that have no Site, or that are neither the first nor the last site
            // visit. Visits with a site that are first or last are dropped.
            _deliveries = smartflowApp.TmcUserSession.JourneyFlowData.Journey.SiteVisits
                .Where(x => x.Site == null || !x.IsFirstOrLastSiteVisit).ToList();
            var steps = new List<Step>();
            // Must run after _deliveries is assigned and before the loop, because
            // WeightModes[index] is matched to _deliveries[index].
            SetModes();
            for (int index = 0; index < _deliveries.Count; index++)
            {
                steps.Add(new ChildFlowStep
                {
                    ChildWorkflow = new BulkDeliveryWeightFlow(_deliveries[index], WeightModes[index]),
                    Results = new Dictionary<string, Mobile.Workflow.StepResults.StepResult>
                    {
                        {
                            "Default",
                            new Mobile.Workflow.StepResults.StepResult()
                        }
                    }
                });
            }
            return steps;
        }

        /// <summary>
        /// Null until BuildFlow runs; afterwards it holds one mode for each delivery, in delivery
        /// order.
        /// </summary>
        public List<BulkDeliveryWeightFlow.FlowMode> WeightModes { get; private set; }

        /// <summary>
        /// For example, statuses [Full, Full] give [ShowInterface, ShowInterfaceAllowEmpty], and
        /// [Part, NoDelivery, Full] give [ShowInterface, ShowInterfaceAllowFull,
        /// ShowInterfaceAllowEmpty]. With no deliveries, All is true, so the first branch adds
        /// nothing.
        /// </summary>
        private void SetModes()
        {
            WeightModes = new List<BulkDeliveryWeightFlow.FlowMode>();
            var singleDelivery = _deliveries.Count() == 1;

            if (_deliveries.All(x => x.DeliveryStatus == DeliveryStatus.NoDelivery))
            {
                SetAllToUseLoadedWeight();
            }
            else if (_deliveries.All(x => x.DeliveryStatus == DeliveryStatus.FullDelivery))
            {
                // A single full delivery takes the tare weight with no page; several full
                // deliveries each ask for a weight.
                if (singleDelivery)
                {
                    SetAllToUseTareWeight();
                }
                else
                {
                    SetWeightsRequired(singleDelivery);
                }
            }
            else if (_deliveries.Any(x => x.DeliveryStatus == DeliveryStatus.PartDelivery))
            {
                SetWeightsRequired(singleDelivery);
            }
            else
            {
                // Reached when no visit is a part delivery and the statuses are not all one value.
                // Full deliveries then use the tare weight, and every other status uses the loaded
                // weight.
                SetMixedDeliveries();
            }
        }

        private void SetAllToUseLoadedWeight()
        {
            foreach (var unused in _deliveries)
            {
                WeightModes.Add(BulkDeliveryWeightFlow.FlowMode.UseLoadedWeight);
            }
        }

        private void SetAllToUseTareWeight()
        {
            foreach (var unused in _deliveries)
            {
                WeightModes.Add(BulkDeliveryWeightFlow.FlowMode.UseTareWeight);
            }
        }

        /// <summary>
        /// Here a single delivery can only be a part delivery, so it gets ShowInterface.
        /// </summary>
        private void SetWeightsRequired(bool singleDelivery)
        {
            foreach (var delivery in _deliveries)
            {
                if (delivery.DeliveryStatus == DeliveryStatus.NoDelivery)
                {
                    WeightModes.Add(BulkDeliveryWeightFlow.FlowMode.ShowInterfaceAllowFull);
                }
                else
                {
                    WeightModes.Add(BulkDeliveryWeightFlow.FlowMode.ShowInterface);
                }
            }
            if (!singleDelivery)
            {
                // The last delivery is always switched to ShowInterfaceAllowEmpty, even when it
                // was ShowInterfaceAllowFull.
                WeightModes[WeightModes.Count - 1] = BulkDeliveryWeightFlow.FlowMode.ShowInterfaceAllowEmpty;
            }
        }

        private void SetMixedDeliveries()
        {
            foreach (var delivery in _deliveries)
            {
                if (delivery.DeliveryStatus == DeliveryStatus.FullDelivery)
                {
                    WeightModes.Add(BulkDeliveryWeightFlow.FlowMode.UseTareWeight);
                }
                else
                {
                    WeightModes.Add(BulkDeliveryWeightFlow.FlowMode.UseLoadedWeight);
                }
            }
        }
    }
}
