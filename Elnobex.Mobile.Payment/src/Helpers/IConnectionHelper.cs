/*
 * Contract for querying network connectivity, or failing when none exists.
 */
namespace Elnobex.Mobile.Payment.Helpers
{
    public interface IConnectionHelper
    {
        bool HasConnection();
        void EnsureHasConnection();
    }
}
