/*
 * Where a task falls in a shift or journey; implicit values 0–10 follow declaration order, so
 * reordering renumbers them.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.RequestObjects
{
    public enum TaskLocation
    {
        StartOfShift,
        OnShiftNonJourney,
        StartOfJourney,
        BetweenSites,
        OnSite,
        EndOfJourney,
        EndOfShift,
        Preconsignment,
        PostConsignment,
        StartOfVehicleUsage,
        OnConsignment
    }
}
