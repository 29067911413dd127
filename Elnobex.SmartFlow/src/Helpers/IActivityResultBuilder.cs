/*
 * Builds a TMC ActivityResult request object from an ActivityResultContainer.
 */
using Elnobex.SmartFlow.Workflows;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;


namespace Elnobex.SmartFlow.Helpers
{
    public interface IActivityResultBuilder
    {
        ActivityResult Build(ActivityResultContainer activityResultContainer);
    }
}
