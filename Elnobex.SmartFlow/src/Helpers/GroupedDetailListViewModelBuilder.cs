/*
 * Turns a list of consignment details into collapsible groups, one per detail status, for a list
 * view. Build checks that Details, SiteVisit and Consignment are set and hands the site visit and
 * consignment to the shared status calculator. It then sorts the details by a fixed status order
 * and groups them. Each group is titled with its status name and item count. Each row gets the
 * colour scheme and a status computed by the calculator for that detail.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.Mobile.Core.Views;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Exceptions;
using Elnobex.SmartFlow.ViewModels;

namespace Elnobex.SmartFlow.Helpers
{
    public class GroupedDetailListViewModelBuilder : IGroupedDetailListViewModelBuilder
    {
        private readonly IDetailStatusCalculator _detailStatusCalculator;
        /// <summary>
        /// Hex colour strings passed to every row view model for its status states.
        /// </summary>
        private const string CompleteHexColour = "#77dd77";
        private const string FullyRejectedHexColour = "#ff0000";
        private const string OutsandingHexColour = "#d3d3d3";
        private const string PartiallyRejectedHexColour = "#ffff00";

        public List<Detail> Details { get; set; }

        public SiteVisit SiteVisit { get; set; }

        public Consignment Consignment { get; set; }

        public GroupedDetailListViewModelBuilder(IDetailStatusCalculator detailStatusCalculator)
        {
            _detailStatusCalculator = detailStatusCalculator;
        }

        public List<CollapsibleGroup<ConsignmentDetailsListViewModel, string>> Build()
        {
            if (Details == null)
            {
                throw new GroupedDetailListViewModelBuilderException("You must supply Details.");
            }

            if (SiteVisit == null)
            {
                throw new GroupedDetailListViewModelBuilderException("You must supply SiteVisit.");
            }

            if (Consignment == null)
            {
                throw new GroupedDetailListViewModelBuilderException("You must supply Consignment.");
            }

            // The calculator is stateful: these must be set before CreateGrouping assigns each
            // Detail and calls CalculateStatus.
            _detailStatusCalculator.SiteVisit = SiteVisit;
            _detailStatusCalculator.Consignment = Consignment;

            // Indexed by the status's integer value: value 2 sorts first, 3 second, 1 third and 0
            // last. A status outside 0 to 3 throws IndexOutOfRangeException.
            var detailSortOrderMap = new[] { 4, 3, 1, 2 };

            // GroupBy keeps groups in order of first appearance, so the groups come out in the
            // sorted status order.
            var groupedDetails = Details.OrderBy(x => detailSortOrderMap[(int)x.Status])
                .GroupBy(x => x.Status)
                .Select(CreateGrouping)
                .ToList();

            return groupedDetails;
        }

        private CollapsibleGroup<ConsignmentDetailsListViewModel, string> CreateGrouping(IGrouping<ConsignmentDetailStatus, Detail> groupedDetails)
        {
            // A group always holds at least one detail, so First supplies its status; three
            // details give a title ending in " (3)".
            var consignmentDetailListViewModelCollapsibleGroup = new CollapsibleGroup<ConsignmentDetailsListViewModel, string>(GetDetailGroupName(groupedDetails.First().Status, groupedDetails.Count()));

            foreach (var detail in groupedDetails)
            {
                // Set before CalculateStatus so the status is computed for this detail rather than
                // the previous one.
                _detailStatusCalculator.Detail = detail;

                var consignmentDetailsListViewModel = new ConsignmentDetailsListViewModel
                {
                    CompleteColour = CompleteHexColour,
                    FullyRejectedColour = FullyRejectedHexColour,
                    OutstandingColour = OutsandingHexColour,
                    PartiallyRejectedColour = PartiallyRejectedHexColour,
                    ImageSource = "icon_status_square.svg",
                    Detail = detail,
                    Status = _detailStatusCalculator.CalculateStatus()
                };

                consignmentDetailListViewModelCollapsibleGroup.Add(consignmentDetailsListViewModel);
            }

            return consignmentDetailListViewModelCollapsibleGroup;
        }

        private string GetDetailGroupName(ConsignmentDetailStatus status, int detailCount)
        {
            switch (status)
            {
                case ConsignmentDetailStatus.Complete:
                    return $"{Strings.Completed} ({detailCount})";
                case ConsignmentDetailStatus.FullyRejected:
                    return $"{Strings.FullyRejected} ({detailCount})";
                case ConsignmentDetailStatus.PartiallyRejected:
                    return $"{Strings.PartRejected} ({detailCount})";
                // Any status other than the three named ones is titled as outstanding.
                default:
                    return $"{Strings.Outstanding} ({detailCount})";
            }
        }
    }
}
