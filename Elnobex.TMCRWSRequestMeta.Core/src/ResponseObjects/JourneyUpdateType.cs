/*
 * Replace or delete action for a journey update; Replace is 0, the default.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public enum JourneyUpdateType
    {
        Replace = 0,
        Delete = 1
    }
}
