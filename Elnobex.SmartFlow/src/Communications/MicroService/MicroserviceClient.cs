/*
 * Exposes typed microservice operations for workflows, reason codes, mobile provisioning,
 * consignments and user checks. Each operation asks the meta factory provider for a request
 * description, then sends it through the request sender together with the client provider. Most
 * operations go through MakeRequestAsync, which returns the deserialised success object or throws.
 * GetWorkflow and the workflow version check handle failure themselves, and
 * CompleteConsignmentAsync hands its request to the queue sender instead of sending it.
 * UpdateConsignmentStatusAsync records the consignment it is sending, so that a status-update
 * failure can be turned into an OrderStatusException that names the status the consignment already
 * has.
 */
namespace Elnobex.SmartFlow.Communications.MicroService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using Data.ClickAndCollect.Enums;
    using Exceptions;
    using Http;
    using Newtonsoft.Json;
    using RequestMeta.Core;
    using SmartFlow.Helpers;

    public class MicroServiceClient : IMicroServiceClient
    {
        private readonly IQueueMessageSender _queueMessageSender;
        private readonly IMicroServiceClientProvider _clientProvider;
        private readonly IMetaFactoryProvider _metaFactoryProvider;
        private readonly IRequestSender _requestSender;
        /// <summary>
        /// Passed as the API version to both mobile provisioning request factories.
        /// </summary>
        private const int MobileProvisioningApiVersion = 1;

        /// <summary>
        /// Holds the last consignment given to UpdateConsignmentStatusAsync and is read by the
        /// status-update error parsing, so it is state shared across calls on the same instance.
        /// </summary>
        private Mobile.Communication.RequestObjects.CompleteOrder ConsignmentToUpdate { get; set; }

        public MicroServiceClient(
            IMicroServiceClientProvider clientProvider,
            IMetaFactoryProvider metaFactoryProvider,
            IRequestSender requestSender,
            IQueueMessageSender queueMessageSender)
        {
            _queueMessageSender = queueMessageSender;
            _clientProvider = clientProvider;
            _requestSender = requestSender;
            _metaFactoryProvider = metaFactoryProvider;
        }

        public async Task<Mobile.Communication.ResponseObjects.WorkflowResponse> GetWorkflow(string organisationId, string workflowId, string appVersion)
        {
            var requestMeta = _metaFactoryProvider.GetWorkflowApiRequestMetaFactory()
                .CreateGetWorkflowRequestMeta(organisationId, workflowId, appVersion);

            var response = await _requestSender.SendRequestAsync<Mobile.Communication.ResponseObjects.WorkflowResponse, Mobile.Communication.ResponseObjects.BadRequest>(
                requestMeta, _clientProvider, nameof(GetWorkflow));

            // Checked here instead of in MakeRequestAsync, so failures surface as
            // UnsuccessfulResponseException carrying the status code and the BadRequest body
            // rather than as ApiException.
            if (!response.Response.IsSuccessStatusCode || response.SuccessObject == null)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Check if there is a newer version of a workflow to download for an organisation
        /// </summary>
        public async Task<bool> CheckIfWorkflowNewerVersionIsAvailableToDownload(string workflowId, string workflowVersion, string appBuildNumber, string organisationId)
        {
            var requestMeta = _metaFactoryProvider.GetWorkflowApiRequestMetaFactory()
                .CreateCheckWorkflowNewerVersionRequestMeta(organisationId, workflowId, workflowVersion, appBuildNumber);

            var response = await _requestSender.SendRequestAsync<bool, Mobile.Communication.ResponseObjects.BadRequest>(
                requestMeta, _clientProvider, nameof(CheckIfWorkflowNewerVersionIsAvailableToDownload));

            // A bool result can never be null, so only the status code is checked.
            if (!response.Response.IsSuccessStatusCode)
            {
                throw new UnsuccessfulResponseException(response.Response.StatusCode, response.UnsuccessfulObject);
            }

            return response.SuccessObject;
        }

        /// <summary>
        /// Get Reason/Clause codes for a given reason code type from the microservice
        /// </summary>
        public async Task<IEnumerable<Mobile.Communication.ResponseObjects.GetReasonCodeResponse>> GetClauseCodesAsync(string reasonCodeType)
        {
            var requestMeta = _metaFactoryProvider.GetReasonCodeApiRequestMetaFactory().CreateGetClauseCodesRequestMeta(reasonCodeType);
            // An empty success body counts as a failure here, because requireSuccessObject
            // defaults to true.
            return await MakeRequestAsync(requestMeta, nameof(GetClauseCodesAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.ProvisioningInfo> GetMobileProvisioningInfoAsync(string provisioningCode)
        {
            var requestMeta = _metaFactoryProvider.GetMobileProvisioningApiRequestMetaFactory().CreateGetProvisioningCodeRequestMeta(provisioningCode, MobileProvisioningApiVersion);
            return await MakeRequestAsync(requestMeta, nameof(GetMobileProvisioningInfoAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.ProvisioningCode> PostMobileProvisioningInfoAsync(Mobile.Communication.ResponseObjects.ProvisioningInfo provisioningInfo)
        {
            var requestMeta = _metaFactoryProvider.GetMobileProvisioningApiRequestMetaFactory().CreatePostProvisioningInfoRequestMeta(provisioningInfo, MobileProvisioningApiVersion);
            return await MakeRequestAsync(requestMeta, nameof(PostMobileProvisioningInfoAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.ConsignmentList> GetConsignmentsAsync(Mobile.Communication.RequestObjects.ConsignmentRequestsFilter filter)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateGetConsignmentsRequestMeta(filter);
            return await MakeRequestAsync(requestMeta, nameof(GetConsignmentsAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.Consignment> GetConsignmentByConsignmentReferenceAsync(string consignmentReference)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateGetConsignmentByConsignmentReferenceRequestMeta(consignmentReference);
            return await MakeRequestAsync(requestMeta, nameof(GetConsignmentByConsignmentReferenceAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.Consignment> GetConsignmentForContainerIdAsync(string containerId)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateGetConsignmentForContainerIdRequestMeta(containerId);
            // Passing false means a successful response with no body returns null instead of
            // throwing.
            return await MakeRequestAsync(requestMeta, nameof(GetConsignmentForContainerIdAsync), false);
        }

        public async Task<Mobile.Communication.ResponseObjects.ResponseMessage> UpdateConsignmentStatusAsync(Mobile.Communication.RequestObjects.CompleteOrder consignment)
        {
            // Stored before sending, because the error parsing that runs on failure builds its
            // expected message from this consignment's reference.
            ConsignmentToUpdate = consignment;
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateUpdateConsignmentStatusRequestMeta(consignment);
            var response = await MakeRequestAsync(requestMeta, nameof(UpdateConsignmentStatusAsync));

            return response;
        }

        public async Task CompleteConsignmentAsync(Mobile.Communication.RequestObjects.CompleteOrder consignment)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateCompleteConsignmentRequestMeta(consignment);

            // Not sent directly: the request goes to the queue sender under the event name
            // MicroServiceClient-CompleteConsignmentAsync, and no response is checked here.
            await _queueMessageSender.QueueRequest<Mobile.Communication.ResponseObjects.ResponseMessage, Mobile.Communication.ResponseObjects.BadRequest>(
                requestMeta, nameof(MicroServiceClient) + "-" + nameof(CompleteConsignmentAsync));
        }

        public async Task UpdateConsignmentAsync(Mobile.Communication.RequestObjects.UpdateOrder consignment)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateUpdateConsignmentRequestMeta(consignment);
            // The result is discarded; the call only serves to throw on a failed or empty
            // response.
            await MakeRequestAsync(requestMeta, nameof(UpdateConsignmentAsync));
        }

        public async Task<IEnumerable<Mobile.Communication.ResponseObjects.Site>> GetUserSitesAsync(string username)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateGetUserSitesRequestMeta(username);
            return await MakeRequestAsync(requestMeta, nameof(GetUserSitesAsync));
        }

        public async Task<bool> SendDeviceLogsAsync(Mobile.Communication.RequestObjects.DeviceLog deviceLog)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateSendDeviceLogsRequestMeta(deviceLog);
            // For a bool result the null check in MakeRequestAsync never fires, so only the status
            // code decides failure.
            return await MakeRequestAsync(requestMeta, nameof(SendDeviceLogsAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.TmcUserInformation> GetUserIdentityFromUsernameInTmcAsync(string username)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateGetUserIdentityFromUsernameInTmcRequestMeta(username);
            return await MakeRequestAsync(requestMeta, nameof(GetUserIdentityFromUsernameInTmcAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.TmcUserInformation> ValidateSsoUserInTmcAsync(string elnobexUserId)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateValidateSsoUserInTmcRequestMeta(elnobexUserId);
            // A successful response with no user information returns null rather than raising an
            // error.
            return await MakeRequestAsync(requestMeta, nameof(ValidateSsoUserInTmcAsync), false);
        }

        public async Task<bool> AuthenticateUserInTmcAsync(string username, string password)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateAuthenticateUserInTmcRequestMeta(username, password);
            return await MakeRequestAsync(requestMeta, nameof(AuthenticateUserInTmcAsync));
        }

        public async Task<Mobile.Communication.ResponseObjects.TmcUserInformation> AuthenticateUserInTmcV2Async(string username, string password)
        {
            var requestMeta = _metaFactoryProvider.GetConsignmentApiRequestMetaFactory().CreateAuthenticateUserInTmcV2RequestMeta(username, password);
            return await MakeRequestAsync(requestMeta, nameof(AuthenticateUserInTmcV2Async), false);
        }

        /// <summary>
        /// Sends the request under the given event name and returns the success object. A
        /// non-success status, or a missing success object when requireSuccessObject is true,
        /// always ends in an exception.
        /// </summary>
        private async Task<T> MakeRequestAsync<T>(IRequestMeta<T, Mobile.Communication.ResponseObjects.BadRequest> requestMeta, string eventName, bool requireSuccessObject = true)
        {
            var response = await _requestSender.SendRequestAsync<T, Mobile.Communication.ResponseObjects.BadRequest>(requestMeta, _clientProvider, eventName);
            if (!response.Response.IsSuccessStatusCode || (requireSuccessObject && response.SuccessObject == null))
            {
                // Only the consignment status update (a POST to the cc/update route) gets the
                // status-specific check. If that check does not throw, the call falls through to
                // the generic handler below.
                if (requestMeta != null && requestMeta.Method == Method.POST && requestMeta.Url.Contains("consignment/cc/update"))
                {
                    await ThrowExceptionForStatusUpdateErrorIfRequired(response.Response);
                }
                
                // Every branch of this handler throws, so the return below is reached only when
                // the response passed the check above.
                await ThrowExceptionForUnexpectedResponse(response.Response);
            }

            return response.SuccessObject;
        }

        private async Task ThrowExceptionForStatusUpdateErrorIfRequired(HttpResponseMessage response)
        {
            var content = await response.Content.ReadAsStringAsync();
            ResponseError responseError = null;

            // The body is parsed as a list of ResponseError only when it contains both "type" and
            // "field" in any case; otherwise responseError stays null and the method returns
            // without throwing.
            if (!string.IsNullOrEmpty(content) && content.ToLowerInvariant().Contains("type") && content.ToLowerInvariant().Contains("field"))
            {
                responseError = JsonConvert.DeserializeObject<List<ResponseError>>(content).FirstOrDefault();
            }

            // The first error's Field must contain this prefix for the consignment being updated;
            // otherwise control returns to the generic handler.
            var statusErrorMessage = $"Failed to update consignment: '{ConsignmentToUpdate.ConsignmentReference}' as it is already";
            if (responseError?.Field == null || !responseError.Field.Contains(statusErrorMessage))
            {
                return;
            }

            // Matches quoted single words, or quoted runs of words separated by spaces, and takes
            // the last one as the current status. Example: the Field "Failed to update
            // consignment: 'A1' as it is already 'Collected'" gives matches 'A1' and 'Collected';
            // removing the quotes leaves Collected, which is then parsed as an OrderStatus name.
            var matches = Regex.Matches(responseError.Field, @"'\w+'|'\w+(\s\w+)*'");
            var match = matches[matches.Count - 1];
            var status = match.Value.Replace("'", "");
            // Enum.Parse here is case-sensitive, so the text must match an OrderStatus member name
            // exactly.
            throw new OrderStatusException((OrderStatus)Enum.Parse(typeof(OrderStatus), status));
        }

        /// <summary>
        /// Maps the status code to an ApiException message; every branch throws.
        /// </summary>
        private static async Task ThrowExceptionForUnexpectedResponse(HttpResponseMessage response)
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.BadRequest:
                    var defaultMessage = Strings.ErrorApiUnexpectedBadRequest;

                    if (response.Content != null)
                    {
                        // A null or empty deserialised list keeps the generic bad-request message;
                        // otherwise the first error's Field becomes the message.
                        var deserialisedResponse = JsonConvert.DeserializeObject<List<ResponseError>>(await response.Content.ReadAsStringAsync());
                        var responseError = deserialisedResponse?.FirstOrDefault();
                        if (responseError != null)
                        {
                            defaultMessage = responseError.Field;
                        }
                    }
                    throw new ApiException(defaultMessage);

                case HttpStatusCode.RequestTimeout:
                    // A 408 gets the fixed timeout message, without the numeric code.
                    throw new ApiException(Strings.ErrorAPITimeout);

                default:
                    // Any other code lands here, including a success status whose body was
                    // missing. For example, 200 with no success object is formatted into
                    // ErrorAPIUnexpectedResponse and also carried on the exception.
                    throw new ApiException(string.Format(Strings.ErrorAPIUnexpectedResponse, (int)response.StatusCode), response.StatusCode);
            }
        }
    }
}
