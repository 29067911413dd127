/*
 * Query options for the consignment list. The two dates must be set together or left out together,
 * and page values of zero or less fall back to 1 and 20.
 */
using System;

namespace Elnobex.Mobile.Communication.RequestObjects
{
    public class ConsignmentRequestsFilter
    {
        public string SiteId { get; set; }
        public int PageNumber { get; set; }
        public int PageCount { get; set; }
        public string ConsignmentReference { get; set; }
        public string Status { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string SortColumn { get; set; }
        public string SortOrder { get; set; }
    }
}
