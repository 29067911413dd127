using System;

namespace Elnobex.Mobile.Core.Data.Couchbase
{
    /// <summary>
    /// Base of every entity kept as a Couchbase document. The document id is the Key, which is
    /// "{class name}::{Id}"; Type holds the class name so that queries can pick out one kind.
    /// </summary>
    public abstract class EntityBase<T>
    {
        /// <summary>
        /// A new entity has its id from the start, so it can be referred to before its first save.
        /// </summary>
        protected EntityBase()
        {
            Id = Guid.NewGuid().ToString();
        }

        public string Id { get; set; }

        public string Key { get; set; }

        public string Type => typeof(T).Name;

        /// <summary>
        /// Set by the first save; documents that arrive through replication bring their own.
        /// </summary>
        public DateTimeOffset CreatedDateTime { get; set; }

        public DateTimeOffset LastUpdatedDateTimeUtc { get; set; }

        public static string KeyForId(string id)
        {
            return $"{typeof(T).Name}::{id}";
        }
    }
}
