namespace Elnobex.SmartFlow.Workflows
{
    public class TrailerAreaFlowData
    {
    }
}
