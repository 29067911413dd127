/*
 * Builds GET request metas for fetching a mobile workflow and for asking whether a newer workflow
 * version exists. Each method assembles a /mobileworkflow path and query, prefixes the base URL
 * and creates a new RequestMetaHelper for each call.
 */
using System;
using System.Text;

namespace Elnobex.Mobile.Communication.MetaFactories
{
    using Elnobex.Mobile.Communication.Helpers;
    using Elnobex.Mobile.Communication.ResponseObjects;
    using Elnobex.RequestMeta.Core;

    public class WorkflowApiRequestMetaFactory
    {
        private readonly string _baseUrl;

        public WorkflowApiRequestMetaFactory(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        public IRequestMeta<WorkflowResponse, BadRequest> CreateGetWorkflowRequestMeta(string organisationId, string workflowId, string appVersion)
        {
            var sb = new StringBuilder();
            sb.Append("/mobileworkflow");
            // Every value passes through Uri.EscapeDataString, so a null argument throws
            // ArgumentNullException before any request meta is created.
            sb.Append($"?workflowId={Uri.EscapeDataString(workflowId)}");
            // The appVersion argument is sent under the query name minimumAppVersion.
            sb.Append($"&minimumAppVersion={Uri.EscapeDataString(appVersion)}");
            sb.Append($"&organisationId={Uri.EscapeDataString(organisationId)}");

            // The base URL is joined directly to a path that starts with a slash.
            var url = _baseUrl + sb;

            var requestMetaHelper = new RequestMetaHelper();
            return requestMetaHelper.CreateRequest<WorkflowResponse, BadRequest>(url, Method.GET);
        }

        public IRequestMeta<bool, BadRequest> CreateCheckWorkflowNewerVersionRequestMeta(string organisationId, string workflowId, string version, string appVersion)
        {
            var sb = new StringBuilder();
            sb.Append("/mobileworkflow/checkworkflownewerversion");
            sb.Append($"?workflowId={Uri.EscapeDataString(workflowId)}");
            sb.Append($"&version={Uri.EscapeDataString(version)}");
            sb.Append($"&minimumAppVersion={Uri.EscapeDataString(appVersion)}");
            sb.Append($"&organisationId={Uri.EscapeDataString(organisationId)}");

            var url = _baseUrl + sb;

            var requestMetaHelper = new RequestMetaHelper();
            return requestMetaHelper.CreateRequest<bool, BadRequest>(url, Method.GET);
        }
    }
}
