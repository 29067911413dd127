/*
 * The app's login state: logged out, or logged in on a shift, a journey or an order.
 */
namespace Elnobex.SmartFlow.State
{
    public enum AppStateStatus
    {
        LoggedOut,
        LoggedInOnShift,
        LoggedInOnJourney,
        LoggedInOnOrder
    }
}
