/*
 * Copies an HttpRequestMessage so the request can be sent again, since a sent message cannot be
 * reused. The public CloneAsync copies the URI, method and headers. It uses the private content
 * CloneAsync, which buffers the body into a MemoryStream and wraps it in a StreamContent with the
 * same content headers. The Authorization header is left out unless the caller asks for it, so a
 * fresh one can be set on the copy.
 */
using Elnobex.Mobile.IocContainer;
using Elnobex.Mobile.Logging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Elnobex.SmartFlow.Communications.Http
{
    public static class HttpRequestMessageExtension
    {
        public static async Task<HttpRequestMessage> CloneAsync(this HttpRequestMessage request, bool includeAuthorisationHeader = false)
        {
            var clone = new HttpRequestMessage
            {
                RequestUri = request.RequestUri,
                Method = request.Method,
                Content = await request.Content.CloneAsync().ConfigureAwait(false)
            };

            if (request.Headers == null)
                return clone;

            //Authorization is set again after cloning so the previous header must be removed
            var headers = includeAuthorisationHeader ? request.Headers : request.Headers.Where(x => x.Key != "Authorization");

            foreach (var header in headers)
            {
                try
                {
                    // Headers.Add validates each header. A header it rejects is logged with its
                    // values and the exception is rethrown, so cloning stops instead of quietly
                    // dropping the header.
                    clone.Headers.Add(header.Key, header.Value);
                }
                catch (System.Exception ex)
                {
                    var name = header.Key;
                    var values = string.Join(",", header.Value);

                    var logger = IoC.ServiceLocator.Resolve<ILogger>();
                    logger.LogMessage(LogLevel.Debug, $"{nameof(HttpRequestMessageExtension)}-{nameof(CloneAsync)} Error adding header {name}={values}");
                    logger.LogException(LogLevel.Warning, ex);
                    throw;
                }
            }

            return clone;
        }

        private static async Task<HttpContent> CloneAsync(this HttpContent content)
        {
            if (content == null) return null;

            var ms = new MemoryStream();
            await content.CopyToAsync(ms).ConfigureAwait(false);
            // Rewinds the buffer so the new StreamContent reads from the start.
            ms.Position = 0;

            var clone = new StreamContent(ms);
            foreach (var header in content.Headers)
            {
                // Adding without validation copies content headers such as Content-Type as they
                // were, without parsing them again.
                clone.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            return clone;
        }
    }
}
