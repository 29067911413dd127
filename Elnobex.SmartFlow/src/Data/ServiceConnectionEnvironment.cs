/*
 * Three environments, each with an SSO variant numbered three higher.
 */
namespace Elnobex.SmartFlow.Data
{
    public enum ServiceConnectionEnvironment
    {
        Oat = 0,
        Cert = 1,
        Live = 2,
        OatSso = 3,
        CertSso = 4,
        LiveSso = 5
    }
}
