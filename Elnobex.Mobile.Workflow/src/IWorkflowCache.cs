/*
 * Typed key-value store. JsonFileReader keeps workflow JSON text here, keyed by path and file
 * name.
 */
using System.Collections.Generic;

namespace Elnobex.Mobile.Workflow
{
    public interface IWorkflowCache
    {
        IList<string> AllKeys { get; }
        void Clear();
        bool ContainsKey(string key);
        T Get<T>(string key);
        void Remove(string key);
        void Set<T>(string key, T value);
    }
}
