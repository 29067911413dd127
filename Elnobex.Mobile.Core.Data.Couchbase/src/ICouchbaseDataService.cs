using System.Collections.Generic;
using Couchbase.Lite;

namespace Elnobex.Mobile.Core.Data.Couchbase
{
    /// <summary>
    /// Stores entities as documents of one Couchbase Lite database, each under its Key.
    /// </summary>
    public interface ICouchbaseDataService
    {
        Database Database { get; }

        void Init(string databaseName, DatabaseConfiguration configuration = null);

        /// <summary>
        /// Null when no document has that key.
        /// </summary>
        T Get<T>(string key);

        IEnumerable<T> GetAll<T>();

        /// <summary>
        /// The stored entities of that kind, oldest first.
        /// </summary>
        IEnumerable<T> GetNext<T>() where T : EntityBase<T>;

        int Count<T>();

        /// <summary>
        /// Gives a new entity an Id (a GUID) and Key when it has none, then writes the whole
        /// entity over any document with its Key.
        /// </summary>
        void Save<T>(T entity) where T : EntityBase<T>;

        /// <summary>
        /// Deletes the document; the deletion is replicated.
        /// </summary>
        void Delete(string key);

        /// <summary>
        /// Removes the document from this device only.
        /// </summary>
        void Purge(string key);

        void PurgeAll<T>();
    }
}
