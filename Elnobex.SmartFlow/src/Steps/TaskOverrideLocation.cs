/*
 * The places in a journey where a task override can apply.
 */
namespace Elnobex.SmartFlow.Steps
{
    public enum TaskOverrideLocation
    {
        StartOfJourney,
        OnSite,
        PreConsignment,
        OnConsignment,
        PostConsignment
    }
}
