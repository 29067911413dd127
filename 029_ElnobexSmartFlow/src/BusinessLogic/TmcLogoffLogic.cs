namespace Elnobex.SmartFlow.BusinessLogic
{
    public class TmcLogoffLogic : ITmcLogoffLogic
    {
    }
}
