/*
 * Secure key-value storage with asynchronous reads and writes but synchronous removal; every
 * member has a sharedName overload, and Remove returns a bool.
 */
using System.Threading.Tasks;

namespace Elnobex.Mobile.Core.Helpers
{
    public interface ISecureStorageWrapper
    {
        Task<string> GetAsync(string key);
        Task<string> GetAsync(string key, string sharedName);
        Task SetAsync(string key, string value);
        Task SetAsync(string key, string value, string sharedName);
        bool Remove(string key);
        bool Remove(string key, string sharedName);
        void RemoveAll();
        void RemoveAll(string sharedName);
    }
}
