/*
 * Declares working out a detail's status from the detail, site visit and consignment set
 * beforehand.
 */
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IDetailStatusCalculator
    {
        Detail Detail { get; set; }
        SiteVisit SiteVisit { get; set; }
        Consignment Consignment { get; set; }
        ConsignmentDetailStatus CalculateStatus();
    }
}
