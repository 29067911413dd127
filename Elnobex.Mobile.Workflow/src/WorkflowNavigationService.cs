using Elnobex.Mobile.Core.Navigation;
using Elnobex.Mobile.Logging;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// The navigation service that workflows share: bound as a single instance, so the popups it
    /// tracks are the same for every step.
    /// </summary>
    public class WorkflowNavigationService : NavigationService
    {
        public WorkflowNavigationService(ILogger logger)
            : base(logger)
        {
        }
    }
}
