/*
 * Client contract for the micro service APIs: workflow download and version check, reason codes,
 * mobile provisioning, consignment lookup and updates, user sites, device log upload and user
 * identity checks against TMC. Every member is asynchronous, and several return a bool for success
 * or availability. The Task alias makes the name Task resolve to System.Threading.Tasks.Task even
 * if an imported namespace also declares a Task type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Communication.ResponseObjects;
using Task = System.Threading.Tasks.Task;



namespace Elnobex.SmartFlow.Communications.MicroService
{
	public interface IMicroServiceClient
	{
		Task<WorkflowResponse> GetWorkflow(string organisationId, string workflowId, string appVersion);
		/// <summary>
		/// Reports whether a newer version than workflowVersion can be downloaded for this build
		/// and organisation.
		/// </summary>
		Task<bool> CheckIfWorkflowNewerVersionIsAvailableToDownload(string workflowId, string workflowVersion, string appBuildNumber, string organisationId);
		Task<IEnumerable<GetReasonCodeResponse>> GetClauseCodesAsync(string reasonCodeType);
		Task<ProvisioningInfo> GetMobileProvisioningInfoAsync(string provisioningCode);
		Task<ProvisioningCode> PostMobileProvisioningInfoAsync(ProvisioningInfo provisioningInfo);
		Task<ConsignmentList> GetConsignmentsAsync(ConsignmentRequestsFilter filter);
		Task<Consignment> GetConsignmentByConsignmentReferenceAsync(string consignmentReference);
		Task<Consignment> GetConsignmentForContainerIdAsync(string containerId);
		Task<ResponseMessage> UpdateConsignmentStatusAsync(CompleteOrder consignment);
		Task CompleteConsignmentAsync(CompleteOrder consignment);
		Task UpdateConsignmentAsync(UpdateOrder consignment);
		Task<IEnumerable<Site>> GetUserSitesAsync(string username);
		Task<bool> SendDeviceLogsAsync(DeviceLog deviceLog);
		/// <summary>
		/// Looks up TMC user information by username; the next call validates by SSO user id
		/// instead.
		/// </summary>
		Task<TmcUserInformation> GetUserIdentityFromUsernameInTmcAsync(string username);
		Task<TmcUserInformation> ValidateSsoUserInTmcAsync(string elnobexUserId);
		/// <summary>
		/// Two TMC authentication variants: this one returns only a bool, while V2 returns the user
		/// information.
		/// </summary>
		Task<bool> AuthenticateUserInTmcAsync(string username, string password);
		Task<TmcUserInformation> AuthenticateUserInTmcV2Async(string username, string password);
	}


}
