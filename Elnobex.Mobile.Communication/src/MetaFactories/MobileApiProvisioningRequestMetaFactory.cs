/*
 * Builds request metas for the mobile provisioning API: a GET that fetches provisioning info by
 * code and a PUT that stores provisioning info and expects a ProvisioningCode back. The API
 * version goes into the path as v{n}, so version 2 gives
 * /mobileprovisioningapi/v2/provisioninginfo. The class builds its own RequestMetaHelper in the
 * constructor instead of taking one in.
 */
using System.Net.Http;
using System.Text;
using Elnobex.Mobile.Communication.Helpers;
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.RequestMeta.Core;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Communication.MetaFactories
{
    /// <summary>
    /// Performing PUT and GET requests for the Mobile API
    /// </summary>
    public class MobileApiProvisioningRequestMetaFactory : IMobileProvisioningApiRequestMetaFactory
    {
        private readonly string _provisioningCodeApiUrl;
        private readonly IRequestMetaHelper _requestMetaHelper;

        public MobileApiProvisioningRequestMetaFactory(string provisioningCodeApiUrl)
        {
            _provisioningCodeApiUrl = provisioningCodeApiUrl;
            _requestMetaHelper = new RequestMetaHelper();
        }

        public IRequestMeta<ProvisioningInfo, BadRequest> CreateGetProvisioningCodeRequestMeta(string provisioningCode, int version)
        {
            // The provisioning code is inserted into the query as given, without escaping.
            var url = $"{_provisioningCodeApiUrl}/mobileprovisioningapi/v{version}/provisioninginfo?provisioningCode={provisioningCode}";
            return _requestMetaHelper.CreateRequest<ProvisioningInfo, BadRequest>(url, Method.GET);
        }

        public IRequestMeta<ProvisioningCode, BadRequest> CreatePostProvisioningInfoRequestMeta(ProvisioningInfo provisioningInfo, int version)
        {
            var url = $"{_provisioningCodeApiUrl}/mobileprovisioningapi/v{version}/provisioninginfo";
            // The body is serialized with default Newtonsoft settings, not the date settings that
            // the consignment factory uses.
            var content = new StringContent(JsonConvert.SerializeObject(provisioningInfo), Encoding.UTF8, "application/json");

            return _requestMetaHelper.CreateRequest<ProvisioningCode, BadRequest>(url, Method.PUT, content);
        }
    }
}
