/*
 * Empty abstract base for the per-step configuration held in Step.Config.
 */
namespace Elnobex.Mobile.Workflow
{
    public abstract class StepConfig
    {
    }
}
