namespace Elnobex.SmartFlow.Helpers
{
    public static class SiteVisitHelper
    {
    }
}
