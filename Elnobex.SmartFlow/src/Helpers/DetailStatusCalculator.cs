/*
 * Classifies a consignment detail from the detail, its consignment and its site visit, which must
 * all be set as properties before CalculateStatus runs. The checks go in order and the first match
 * wins: fully rejected, partially rejected, complete, else outstanding.
 */
using Elnobex.SmartFlow.Data.SmartFlow;
using Elnobex.SmartFlow.Exceptions;
using System;

namespace Elnobex.SmartFlow.Helpers
{
    public class DetailStatusCalculator : IDetailStatusCalculator
    {
        public Detail Detail { get; set; }

        public SiteVisit SiteVisit { get; set; }

        public Consignment Consignment { get; set; }

        public ConsignmentDetailStatus CalculateStatus()
        {
            if (Detail == null)
            {
                throw new DetailStatusCalculatorException("You must supply Detail.");
            }

            if (SiteVisit == null)
            {
                throw new DetailStatusCalculatorException("You must supply SiteVisit.");
            }

            if (Consignment == null)
            {
                throw new DetailStatusCalculatorException("You must supply Consignment.");
            }

            // A clause on the consignment or the site visit rejects the whole detail, whatever its
            // own quantities.
            if (Detail.IsFullyRejected || Consignment.Clause != null || SiteVisit.Clause != null)             // Fully Rejected
            {
                return ConsignmentDetailStatus.FullyRejected;
            }

            if (SiteVisit.Clause == null && Consignment.Clause == null && IsDetailPartiallyClaused())           // Partially Rejected
            {
                return ConsignmentDetailStatus.PartiallyRejected;
            }

            if (SiteVisit.Clause == null && Consignment.Clause == null && IsCompleteWithNoClauses())            // Complete
            {
                return ConsignmentDetailStatus.Complete;
            }

            return ConsignmentDetailStatus.Outstanding;
        }

        /// <summary>
        /// The detail must be neither outstanding nor fully rejected and must carry clause
        /// quantity. This is checked before completeness, so such a detail stays partially rejected
        /// even when actual meets planned.
        /// </summary>
        private bool IsDetailPartiallyClaused()
        {
            return !Detail.IsOutstanding && !Detail.IsFullyRejected && Detail.HasClauseQty;
        }

        private bool IsCompleteWithNoClauses()
        {
            // Treats the rejected quantity as zero when its magnitude is below float.Epsilon, so
            // planned 10, actual 10 and rejected 0 is complete, while actual 8 stays outstanding.
            return Math.Abs(Detail.RejectedQty) < float.Epsilon && Detail.ActualQty >= Detail.PlannedQty;
        }
    }
}
