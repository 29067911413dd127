/*
 * Holds one replicated document's id, flags, error and arrival time for the replication handlers,
 * all set at construction.
 */
namespace Elnobex.SmartFlow.Replication
{
    using System;
    using Couchbase.Lite;
    using Couchbase.Lite.Sync;

    public class ReplicatedDocumentWrapper
    {
        public DocumentFlags Flags { get; }

        public string Id { get; }

        public CouchbaseException Error { get; }

        public DateTimeOffset ReceivedDateTime { get; }

        /// <summary>
        /// Copies the error and arrival time from the Couchbase replication event.
        /// </summary>
        public ReplicatedDocumentWrapper(ReplicatedDocument replicatedDocument, DateTimeOffset receivedDateTime)
            : this(replicatedDocument.Id, replicatedDocument.Flags)
        {
            Error = replicatedDocument.Error;
            ReceivedDateTime = receivedDateTime;
        }

        /// <summary>
        /// Used without a replication event: there is no error, and MinValue marks an unknown
        /// arrival time.
        /// </summary>
        public ReplicatedDocumentWrapper(string id, DocumentFlags documentFlags)
        {
            Id = id;
            Flags = documentFlags;
            Error = null;
            ReceivedDateTime = DateTimeOffset.MinValue;
        }
    }
}
