/*
 * Declares handling a replicated document of a given type, with the outcome reported back through
 * a callback.
 */
namespace Elnobex.SmartFlow.Replication
{
    public interface IDocumentReplicationHandler
    {
        void OnDocumentReplication<T>(ReplicatedDocumentWrapper replicatedDocumentWrapper, IDocumentReplicationCallback callback);
    }
}
