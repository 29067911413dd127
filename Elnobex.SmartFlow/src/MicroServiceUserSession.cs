/*
 * Mutable session state: the user's name fields, site ids, a flag for orders downloaded from the
 * backend, and current order flow data.
 */
using System.Collections.Generic;

namespace Elnobex.SmartFlow
{
    public class MicroServiceUserSession
    {
        public string Username { get; set; }
        public string UsersFullName { get; set; }

        public bool AllOrdersDownloadedFromBackend { get; set; }

        public IList<string> SiteIds { get; set; }
        public OrderFlowData OrderFlowData { get; set; }
    }
}
