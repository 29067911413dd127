namespace Elnobex.SmartFlow.Application
{
    public class SmartFlowInactivityService : ISmartFlowInactivityService
    {
    }
}
