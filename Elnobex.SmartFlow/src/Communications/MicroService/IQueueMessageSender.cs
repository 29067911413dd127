/*
 * Queues a typed request instead of returning its response; eventName defaults to null and
 * raiseEvent to true.
 */
using System.Threading.Tasks;
using Elnobex.RequestMeta.Core;

namespace Elnobex.SmartFlow.Communications.MicroService
{
    public interface IQueueMessageSender
    {
        Task QueueRequest<TSuccessObject, TUnsuccessfulObject>(IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta, string eventName = null, bool raiseEvent = true);
    }
}
