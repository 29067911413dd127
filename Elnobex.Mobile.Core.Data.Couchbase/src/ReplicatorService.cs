/*
 * Builds a Couchbase Lite replicator against the data service's database from a
 * ReplicatorServiceConfiguration and keeps at most one of them running. Start stops and drops any
 * previous replicator, then creates a new one, attaches the listeners that are set, and starts it;
 * Stop ends the current one and forgets it.
 */
using System;
using Couchbase.Lite.Sync;

namespace Elnobex.Mobile.Core.Data.Couchbase
{
    public class ReplicatorService : IReplicatorService
    {
        private readonly ICouchbaseDataService _dataService;
        /// <summary>
        /// Null before the first Start and after Stop, so Stop can be called at any time.
        /// </summary>
        private Replicator _replicator;

        public ReplicatorService(ICouchbaseDataService dataService)
        {
            _dataService = dataService;
        }

        public void Start(ReplicatorServiceConfiguration configuration)
        {
            Stop();

            var target = new URLEndpoint(new Uri($"{configuration.ReplicationUri.TrimEnd('/')}/{configuration.DatabaseName}"));
            _replicator = new Replicator(new ReplicatorConfiguration(_dataService.Database, target)
            {
                ReplicatorType = configuration.ReplicatorType,
                Continuous = configuration.Continuous,
                Authenticator = new BasicAuthenticator(configuration.Username, configuration.Password),
                Channels = configuration.Channels,
                PullFilter = configuration.PullFilter,
                PushFilter = configuration.PushFilter
            });

            if (configuration.DocumentReplicationEventHandler != null)
                _replicator.AddDocumentReplicationListener(configuration.DocumentReplicationEventHandler);
            if (configuration.ReplicatorStatusChangedEventHandler != null)
                _replicator.AddChangeListener(configuration.ReplicatorStatusChangedEventHandler);

            _replicator.Start();
        }

        public void Stop()
        {
            _replicator?.Stop();
            _replicator = null;
        }
    }
}
