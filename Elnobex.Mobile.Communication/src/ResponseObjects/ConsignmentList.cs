/*
 * One page of consignments from the list query, with a total count.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.ResponseObjects
{
    public class ConsignmentList
    {
        public int TotalCount { get; set; }
        public IEnumerable<Consignment> Consignments { get; set; }
    }
}
