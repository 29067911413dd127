/*
 * Declares two downloads: orders, which can be cancelled through a token, and reason codes, which
 * cannot.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Helpers
{
    public interface IMupDataDownloader
    {
        Task DownloadOrdersAsync(CancellationToken cancellationToken);
        Task DownloadReasonCodesAsync();
    }
}
