/*
 * Checks the quantity arithmetic on Detail, which gives a consignment detail's status and its
 * accepted and rejected totals. Also checks the Filter extension, which picks clause codes by
 * level, overage and clause group. All inputs are built in the tests, so each expected value can
 * be traced by hand.
 */
using System.Collections.Generic;
using System.Linq;
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Data.Tmc;
using Elnobex.SmartFlow.Helpers;
using ClauseCode = Elnobex.SmartFlow.Data.Tmc.ClauseCode;
using ClauseGroup = Elnobex.SmartFlow.Data.Tmc.ClauseGroup;
using Xunit;

namespace Elnobex.Tests.SmartFlowSite
{
    /// <summary>
    /// The quantity and clause rules that deliveries and collections rest on.
    /// </summary>
    public class SiteRulesTests
    {
        [Fact]
        public void DetailQuantities_GiveItsStatus()
        {
            // 2 of 5 delivered with nothing rejected is Outstanding.
            Assert.Equal(ConsignmentDetailStatus.Outstanding, new Detail { PlannedQty = 5, ActualQty = 2 }.Status);
            // The float sum of 0.7 and three 0.1s need not be exactly 1, yet with QtyPrecision 1
            // it still counts as Complete.
            Assert.Equal(ConsignmentDetailStatus.Complete, new Detail { PlannedQty = 1, ActualQty = 0.7f + 0.1f + 0.1f + 0.1f, QtyPrecision = 1 }.Status);
            // All 4 planned rejected gives FullyRejected.
            Assert.Equal(ConsignmentDetailStatus.FullyRejected, new Detail { PlannedQty = 4, RejectedQty = 4 }.Status);

            var problem = new Detail { PlannedQty = 5, ActualQty = 3, RejectedQty = 2 };
            // 3 delivered and 2 rejected account for all 5, so nothing is unaccounted for and the
            // status is PartiallyRejected.
            Assert.Equal((ConsignmentDetailStatus.PartiallyRejected, 0f, 2f), (problem.Status, problem.QuantityUnaccountedFor, problem.GetRejectedQty));

            var overage = new Detail { PlannedQty = 3, ActualQty = 4, OverageQty = 1 };
            // An overage of 1, with 3 planned and 4 delivered, also reports PartiallyRejected.
            // With no clauses the detail is not completely claused.
            Assert.Equal((ConsignmentDetailStatus.PartiallyRejected, false), (overage.Status, overage.IsCompletelyClaused));
        }

        [Fact]
        public void CleanClauseQuantity_CountsAsAcceptedNotRejected()
        {
            var detail = new Detail
            {
                PlannedQty = 5, ActualQty = 3, RejectedQty = 2,
                Clauses = new List<DetailClause> { new DetailClause { Code = "LBL", Qty = 1, Clean = true }, new DetailClause { Code = "OVR", Qty = 1, Clean = true, Overage = true } }
            };

            // The expected totals match 4 accepted as the 3 delivered plus the clean LBL quantity
            // of 1. They match 1 rejected as the 2 rejected less that 1. The clean overage clause
            // moves neither total.
            Assert.Equal((4f, 1f), (detail.GetAcceptedQty, detail.GetRejectedQty));
        }

        [Fact]
        public void ClauseCodes_AreFilteredByLevelFlagsAndGroup()
        {
            var codes = new List<ClauseCode>
            {
                new ClauseCode { Code = "CLS", SiteLevel = true },
                new ClauseCode { Code = "REF", ConsignmentLevel = true },
                new ClauseCode { Code = "DMG", ConsignmentDetailLevel = true },
                new ClauseCode { Code = "OVR", ConsignmentDetailLevel = true, Overage = true },
                new ClauseCode { Code = "CHL", ConsignmentDetailLevel = true, ClauseGroups = new List<ClauseGroup> { new ClauseGroup { Type = "COLLECT" } } },
                new ClauseCode { Code = "SBR", ClauseGroups = new List<ClauseGroup> { new ClauseGroup { Type = "SEAL" } } }
            };

            // Local helper that returns the codes Filter keeps, in list order.
            string[] Filter(ClauseCodesFilterOptions options) => codes.Filter(options).Select(x => x.Code).ToArray();

            // Site level with overage excluded keeps only CLS.
            Assert.Equal(new[] { "CLS" }, Filter(new ClauseCodesFilterOptions { ClauseCodeLevel = ClauseCodeLevel.Site, OverageFilterMethod = ClauseCodeFilterMethod.Exclude }));
            // DELIVERY keeps DMG, which has no group, and drops CHL, which is grouped only under
            // COLLECT; OVR is excluded as overage.
            Assert.Equal(new[] { "DMG" }, Filter(new ClauseCodesFilterOptions { ClauseCodeLevel = ClauseCodeLevel.ConsignmentDetail, ClauseGroupType = "DELIVERY", OverageFilterMethod = ClauseCodeFilterMethod.Exclude }));
            // COLLECT keeps both DMG and CHL, in list order.
            Assert.Equal(new[] { "DMG", "CHL" }, Filter(new ClauseCodesFilterOptions { ClauseCodeLevel = ClauseCodeLevel.ConsignmentDetail, ClauseGroupType = "COLLECT", OverageFilterMethod = ClauseCodeFilterMethod.Exclude }));
            // Include on the detail level keeps only the overage code OVR, not DMG.
            Assert.Equal(new[] { "OVR" }, Filter(new ClauseCodesFilterOptions { ClauseCodeLevel = ClauseCodeLevel.ConsignmentDetail, ClauseGroupType = "DELIVERY", OverageFilterMethod = ClauseCodeFilterMethod.Include }));
            // With only a group type set, the result is SBR, the one code in the SEAL group, even
            // though it has no level flag.
            Assert.Equal(new[] { "SBR" }, Filter(new ClauseCodesFilterOptions { ClauseGroupType = "SEAL" }));
        }
    }
}
