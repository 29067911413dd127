/*
 * Declares builders for the two provisioning calls. One fetches ProvisioningInfo by code, and the
 * other posts ProvisioningInfo and gets back a ProvisioningCode. Each takes a version number.
 */
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.RequestMeta.Core;

namespace Elnobex.Mobile.Communication.Interfaces
{
    public interface IMobileProvisioningApiRequestMetaFactory
    {
        IRequestMeta<ProvisioningInfo, BadRequest> CreateGetProvisioningCodeRequestMeta(string provisioningCode, int version);

        IRequestMeta<ProvisioningCode, BadRequest> CreatePostProvisioningInfoRequestMeta(ProvisioningInfo provisioningInfo, int version);
    }
}
