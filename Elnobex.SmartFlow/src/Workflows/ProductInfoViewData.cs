/*
 * Data source for the product info layouts: a consignment and its first detail.
 */
using Elnobex.SmartFlow.Data.SmartFlow;
using System.Linq;

namespace Elnobex.SmartFlow.Workflows
{
    public class ProductInfoViewData
    {
        public Consignment Consignment { get; set; }
        public Detail ConsignmentDetail { get; set; }

        public ProductInfoViewData()
        {

        }

        public ProductInfoViewData(Consignment consignment)
        {
            Consignment = consignment;
            // Null when the consignment or its Details is null, or when Details is empty.
            ConsignmentDetail = consignment?.Details?.FirstOrDefault();
        }
    }
}
