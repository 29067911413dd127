/*
 * Declares the callback that is told when a replicated document has been handled, with its wrapper
 * and the resulting entity.
 */
namespace Elnobex.SmartFlow.Replication
{
    using Mobile.Core.Data.Couchbase;

    public interface IDocumentReplicationCallback
    {
        void OnDocumentReplicationHandled<T>(ReplicatedDocumentWrapper replicatedDocumentWrapper, EntityBase<T> replicatedEntity);
    }
}
