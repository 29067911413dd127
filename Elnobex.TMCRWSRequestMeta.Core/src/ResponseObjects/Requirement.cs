/*
 * Whether something is needed: No (0, the default), Yes, or Optional.
 */
namespace Elnobex.TMCRWSRequestMeta.Core.ResponseObjects
{
    public enum Requirement
    {
        No = 0,
        Yes = 1,
        Optional = 2
    }
}
