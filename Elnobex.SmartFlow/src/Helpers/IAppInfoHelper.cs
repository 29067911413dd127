/*
 * Produces a log information string for a given problem description.
 */
namespace Elnobex.SmartFlow.Helpers
{
    public interface IAppInfoHelper
    {
        string GetLogInfoInStringFormat(string problemDescription);
    }
}
