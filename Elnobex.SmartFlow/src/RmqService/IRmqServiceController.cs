/*
 * Contract for a controller that starts and stops a service.
 */
namespace Elnobex.SmartFlow.RmqService
{
    public interface IRmqServiceController
    {
        void StartService();
        void StopService();
    }
}
