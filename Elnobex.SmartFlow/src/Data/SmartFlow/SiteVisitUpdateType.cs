/*
 * Kinds of site visit update: Replace is 0, Delete 1, Update 2.
 */
namespace Elnobex.SmartFlow.Data.SmartFlow
{
    public enum SiteVisitUpdateType
    {
        Replace,
        Delete,
        Update
    }
}
