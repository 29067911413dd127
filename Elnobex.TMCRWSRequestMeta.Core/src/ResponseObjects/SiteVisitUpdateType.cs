/*
 * Replace, Delete or Update action for a site visit update; Replace is 0.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public enum SiteVisitUpdateType
    {
        Replace = 0,
        Delete = 1,
        Update = 2
    }
}
