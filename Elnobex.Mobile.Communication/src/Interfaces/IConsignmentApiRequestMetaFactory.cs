/*
 * Declares a factory that builds request descriptors for the consignment API. Each method takes
 * the inputs of one call and returns an IRequestMeta. Its first type argument is the expected
 * success payload, and BadRequest is always the error payload. Callers only receive the
 * descriptor; sending it is left to whatever consumes IRequestMeta.
 */
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.RequestMeta.Core;
using System.Collections.Generic;

namespace Elnobex.Mobile.Communication.Interfaces
{
    public interface IConsignmentApiRequestMetaFactory
    {
        /// <summary>
        /// There are two authentication variants: this one's success payload is only a bool, while
        /// the V2 form below returns the user's TmcUserInformation.
        /// </summary>
        IRequestMeta<bool, BadRequest> CreateAuthenticateUserInTmcRequestMeta(string username, string password);

        IRequestMeta<TmcUserInformation, BadRequest> CreateAuthenticateUserInTmcV2RequestMeta(string username, string password);

        IRequestMeta<ResponseMessage, BadRequest> CreateCompleteConsignmentRequestMeta(CompleteOrder consignment);

        IRequestMeta<Consignment, BadRequest> CreateGetConsignmentForContainerIdRequestMeta(string containerId);

        IRequestMeta<Consignment, BadRequest> CreateGetConsignmentByConsignmentReferenceRequestMeta(string consignmentReference);

        IRequestMeta<ConsignmentList, BadRequest> CreateGetConsignmentsRequestMeta(ConsignmentRequestsFilter filter);

        IRequestMeta<TmcUserInformation, BadRequest> CreateGetUserIdentityFromUsernameInTmcRequestMeta(string username);

        IRequestMeta<IEnumerable<Site>, BadRequest> CreateGetUserSitesRequestMeta(string username);

        IRequestMeta<bool, BadRequest> CreateSendDeviceLogsRequestMeta(DeviceLog deviceLogDetails);

        IRequestMeta<ResponseMessage, BadRequest> CreateUpdateConsignmentStatusRequestMeta(CompleteOrder consignment);

        IRequestMeta<ResponseMessage, BadRequest> CreateUpdateConsignmentRequestMeta(UpdateOrder consignment);

        /// <summary>
        /// This takes an Elnobex user id instead of credentials, yet yields the same
        /// TmcUserInformation payload as the V2 authentication request.
        /// </summary>
        IRequestMeta<TmcUserInformation, BadRequest> CreateValidateSsoUserInTmcRequestMeta(string elnobexUserId);
    }
}
