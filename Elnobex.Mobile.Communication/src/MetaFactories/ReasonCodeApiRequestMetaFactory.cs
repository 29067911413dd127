/*
 * Builds one GET request meta that lists the reason codes of a given type, using a
 * RequestMetaHelper the constructor creates.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Communication.Helpers;
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.RequestMeta.Core;

namespace Elnobex.Mobile.Communication.MetaFactories
{
    public class ReasonCodeApiRequestMetaFactory : IReasonCodeApiRequestMetaFactory
    {
        private readonly string _reasonCodeApiUrl;
        private readonly IRequestMetaHelper _requestMetaHelper;

        public ReasonCodeApiRequestMetaFactory(string reasonCodeApiUrl)
        {
            _reasonCodeApiUrl = reasonCodeApiUrl;
            _requestMetaHelper = new RequestMetaHelper();
        }

        public IRequestMeta<IEnumerable<GetReasonCodeResponse>, BadRequest> CreateGetClauseCodesRequestMeta(string reasonCodeType)
        {
            // The type is joined to the path unescaped as the final segment, giving
            // {base}/reasoncode/{type}.
            var url = _reasonCodeApiUrl + "/reasoncode/" + reasonCodeType;
            return _requestMetaHelper.CreateRequest<IEnumerable<GetReasonCodeResponse>, BadRequest>(url, Method.GET);
        }
    }
}
