/*
 * Decides whether an HTTP response counts as success for a message.
 */
using System.Net.Http;

namespace Elnobex.Mobile.RMQService {
    public interface IRmqResponseMessageValidator
    {
        bool Validate(HttpResponseMessage httpResponseMessage);
    }
}
