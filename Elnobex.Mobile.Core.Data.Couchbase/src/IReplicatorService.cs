namespace Elnobex.Mobile.Core.Data.Couchbase
{
    /// <summary>
    /// Replicates the data service's database with a sync gateway.
    /// </summary>
    public interface IReplicatorService
    {
        /// <summary>
        /// Stops any replication under way and starts one with this configuration.
        /// </summary>
        void Start(ReplicatorServiceConfiguration configuration);

        void Stop();
    }
}
