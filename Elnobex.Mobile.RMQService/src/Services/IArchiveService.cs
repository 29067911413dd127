/*
 * Archives a queued message, given an auth token string.
 */
using System.Net.Http;

namespace Elnobex.Mobile.RMQService.Services
{
    public interface IArchiveService
    {
        void ArchiveMessage(IRmqMessage message, string authToken);
    }
}
