/*
 * Declares the two SourceType values that callers ask for: Staged and Store.
 */
using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Helpers
{
    public interface ISourceTypeHelper
    {
        SourceType GetStagedSourceType();
        SourceType GetStoreSourceType();
    }
}
