using Elnobex.SmartFlow.Data.SmartFlow;

namespace Elnobex.SmartFlow.Helpers
{
    /// <summary>
    /// The source types the back office records proof of delivery under: Store for
    /// subcontractors, Staged for everyone else, as at logon.
    /// </summary>
    public class SourceTypeHelper : ISourceTypeHelper
    {
        public SourceType GetStagedSourceType()
        {
            return SourceType.Staged;
        }

        public SourceType GetStoreSourceType()
        {
            return SourceType.Store;
        }
    }
}
