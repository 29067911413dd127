/*
 * Wraps a single TrackedEvent as the body of a processing request.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public class ProcessTrackedEventBody
    {
        public TrackedEvent TrackedEvent { get; set; }
    }
}
