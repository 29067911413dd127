using Elnobex.Mobile.Core.Data.Couchbase;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// A page definition set aside by the workflow reader, kept so it can be put back in the cache
    /// after a restart. Id is the cache key and ItemValue the definition's JSON.
    /// </summary>
    public class WorkflowCacheItem : EntityBase<WorkflowCacheItem>
    {
        public string ItemValue { get; set; }
    }
}
