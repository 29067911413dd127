using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Elnobex.Mobile.Workflow
{
    /// <summary>
    /// One store for the whole app, whichever instance is used, so flows read once are not read
    /// again and page definitions set aside by the reader can be found by their key.
    /// </summary>
    public class WorkflowCache : IWorkflowCache
    {
        private static readonly ConcurrentDictionary<string, object> Items = new ConcurrentDictionary<string, object>();

        public IList<string> AllKeys => Items.Keys.ToList();

        public void Clear()
        {
            Items.Clear();
        }

        public bool ContainsKey(string key)
        {
            return Items.ContainsKey(key);
        }

        /// <summary>
        /// A missing key, or a value of another type, gives the default.
        /// </summary>
        public T Get<T>(string key)
        {
            return Items.TryGetValue(key, out var value) && value is T item ? item : default;
        }

        public void Remove(string key)
        {
            Items.TryRemove(key, out _);
        }

        public void Set<T>(string key, T value)
        {
            Items[key] = value;
        }
    }
}
