/*
 * Declares a builder for a request that returns the reason codes of one given type, with
 * BadRequest as the error payload.
 */
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.RequestMeta.Core;
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.Interfaces
{
    public interface IReasonCodeApiRequestMetaFactory
    {
        IRequestMeta<IEnumerable<GetReasonCodeResponse>, BadRequest> CreateGetClauseCodesRequestMeta(string reasonCodeType);
    }
}
