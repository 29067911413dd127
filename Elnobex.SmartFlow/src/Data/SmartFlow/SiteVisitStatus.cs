/*
 * Site visit outcomes with explicit values; PreviouslyComplete (3) is separate from Complete (2).
 */
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Newtonsoft.Json;

namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public enum SiteVisitStatus
    {
        Outstanding = 0,
        Refused = 1,
        Complete = 2,
        PreviouslyComplete = 3,
    }
}
