/*
 * Entity store over one Couchbase Lite database, which Init must open before any other call.
 * Entities are written under their Key as the document id, as dictionaries built by Json.NET
 * serialisation. They are read back by Key, or by a query that matches each document's Type
 * property to the C# type name. Save fills in a missing Id, Key and creation time before writing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Couchbase.Lite;
using Couchbase.Lite.Query;
using Newtonsoft.Json.Linq;

namespace Elnobex.Mobile.Core.Data.Couchbase
{
    public class CouchbaseDataService : ICouchbaseDataService
    {
        public Database Database { get; private set; }

        public void Init(string databaseName, DatabaseConfiguration configuration = null)
        {
            Database = new Database(databaseName, configuration);
        }

        public T Get<T>(string key)
        {
            var document = Database.GetDocument(key);
            // Rebuilds T from the document's dictionary; a missing key gives default(T), which is
            // null for classes.
            return document == null ? default(T) : ResultExtensions.ToObject<T>(document.ToDictionary());
        }

        public IEnumerable<T> GetAll<T>()
        {
            // SelectResult.All makes each result row carry the whole document.
            return OfType<T>(SelectResult.All()).ToObjects<T>();
        }

        public IEnumerable<T> GetNext<T>() where T : EntityBase<T>
        {
            // Loads every entity of the type and sorts them in memory; ToList fixes the order when
            // the results are returned.
            return GetAll<T>().OrderBy(entity => entity.CreatedDateTime).ToList();
        }

        public int Count<T>()
        {
            // Selects only the id, so counting does not load document bodies.
            return OfType<T>(SelectResult.Expression(Meta.ID)).Count;
        }

        public void Save<T>(T entity) where T : EntityBase<T>
        {
            // The EntityBase constructor already sets an Id, so this covers only entities whose Id
            // is null.
            if (entity.Id == null)
                entity.Id = Guid.NewGuid().ToString();
            if (entity.Key == null)
                entity.Key = EntityBase<T>.KeyForId(entity.Id);

            var now = DateTimeOffset.UtcNow;
            // CreatedDateTime keeps its first value across saves; only an unset default value is
            // replaced.
            if (entity.CreatedDateTime == default(DateTimeOffset))
                entity.CreatedDateTime = now;
            entity.LastUpdatedDateTimeUtc = now;

            // Each save replaces the document body with the whole serialised entity, including the
            // computed Type property that OfType filters on.
            Database.Save(new MutableDocument(entity.Key, JObject.FromObject(entity).ToObject<Dictionary<string, object>>()));
        }

        public void Delete(string key)
        {
            var document = Database.GetDocument(key);
            if (document != null)
                Database.Delete(document);
        }

        public void Purge(string key)
        {
            var document = Database.GetDocument(key);
            if (document != null)
                Database.Purge(document);
        }

        public void PurgeAll<T>()
        {
            // Each row holds only the id column, and documents are purged one by one.
            foreach (var result in OfType<T>(SelectResult.Expression(Meta.ID)))
                Database.Purge(result.GetString("id"));
        }

        List<Result> OfType<T>(ISelectResult select)
        {
            // Example: for a class Order the filter is Type == "Order", which matches the
            // documents Save wrote for Order entities; AllResults loads every match into a list.
            return QueryBuilder
                .Select(select)
                .From(DataSource.Database(Database))
                .Where(Expression.Property("Type").EqualTo(Expression.String(typeof(T).Name)))
                .Execute()
                .AllResults();
        }
    }
}
