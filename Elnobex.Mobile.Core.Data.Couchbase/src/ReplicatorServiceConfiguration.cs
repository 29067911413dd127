/*
 * Holds the settings ReplicatorService.Start reads to build a replicator: the gateway address and
 * database name, basic-auth credentials, direction and continuity, channels, document filters, and
 * two optional listeners that are attached only when set.
 */
using System;
using System.Collections.Generic;
using Couchbase.Lite;
using Couchbase.Lite.Sync;

namespace Elnobex.Mobile.Core.Data.Couchbase
{
    public class ReplicatorServiceConfiguration
    {
        /// <summary>
        /// The sync gateway's address; the database name is appended to it.
        /// </summary>
        public string ReplicationUri { get; set; }

        public string DatabaseName { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public ReplicatorType ReplicatorType { get; set; }

        public bool Continuous { get; set; }

        public IList<string> Channels { get; set; }

        /// <summary>
        /// Passed straight to the replicator configuration, as are the channels and the push
        /// filter.
        /// </summary>
        public Func<Document, DocumentFlags, bool> PullFilter { get; set; }

        public Func<Document, DocumentFlags, bool> PushFilter { get; set; }

        public EventHandler<DocumentReplicationEventArgs> DocumentReplicationEventHandler { get; set; }

        public EventHandler<ReplicatorStatusChangedEventArgs> ReplicatorStatusChangedEventHandler { get; set; }
    }
}
