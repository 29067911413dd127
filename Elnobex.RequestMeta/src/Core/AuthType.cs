/*
 * Authentication schemes passed to the client wrapper; aliases share values, so RwsLogon equals
 * Basic.
 */
namespace Elnobex.RequestMeta.Core
{
    public enum AuthType
    {
        Unknown,
        Basic,
        Bearer,
        None,
        Ssoid,
        Ssbid,
        RwsLogon = Basic,
        Tmc = Basic,
        AccessToken = Bearer,
        DefaultAuth = Bearer,
        Anonymous = None
    }
}
