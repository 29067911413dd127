/*
 * Builds request metas for the consignment API. Each public method forms a URL under the
 * configured base and passes it, with an HTTP method and sometimes a UTF-8 JSON body, to
 * IRequestMetaHelper.CreateRequest, naming the success type and BadRequest as the error type. JSON
 * bodies are serialized with Newtonsoft.Json using the settings from GetSerializerSettings. The
 * consignment list query takes its date range from the filter, or from the injected clock when
 * neither date is set.
 */
using System;
using System.Net.Http;
using System.Text;
using Elnobex.Mobile.Communication.Helpers;
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.Mobile.Communication.ResponseObjects;
using Elnobex.RequestMeta.Core;
using Newtonsoft.Json;

namespace Elnobex.Mobile.Communication.MetaFactories
{
    public class ConsignmentApiRequestMetaFactory : IConsignmentApiRequestMetaFactory
    {
        private readonly string _consignmentApiUrl;
        private readonly IRequestMetaHelper _requestMetaHelper;
        private readonly IDateTimeProvider _dateTimeProvider;

        /// <summary>
        /// The base URL is stored as given, and every path is appended after a leading slash, so a
        /// trailing slash on it would put a double slash in every URL.
        /// </summary>
        public ConsignmentApiRequestMetaFactory(string consignmentApiUrl,
            IDateTimeProvider dateTimeProvider,
            IRequestMetaHelper requestMetaHelper)
        {
            _consignmentApiUrl = consignmentApiUrl;
            _requestMetaHelper = requestMetaHelper;
            _dateTimeProvider = dateTimeProvider;
        }

        public IRequestMeta<ConsignmentList, BadRequest> CreateGetConsignmentsRequestMeta(ConsignmentRequestsFilter filter)
        {
            var url = BuildConsignmentsFilterUrl(filter);
            return _requestMetaHelper.CreateRequest<ConsignmentList, BadRequest>(url, Method.GET);
        }

        /// <summary>
        /// Builds the list query in a fixed order: the date range first, then paging, then the
        /// optional terms.
        /// </summary>
        private string BuildConsignmentsFilterUrl(ConsignmentRequestsFilter filter)
        {
            // The two dates must be given together, because one without the other throws
            // ArgumentNullException naming the missing one.
            if (filter.FromDate.HasValue && !filter.ToDate.HasValue)
                throw new ArgumentNullException("ToDate");
            if (!filter.FromDate.HasValue && filter.ToDate.HasValue)
                throw new ArgumentNullException("FromDate");

            var filterBuilder = new StringBuilder();
            if (filter.FromDate.HasValue && filter.ToDate.HasValue)
            {
                // The "s" format gives the sortable pattern yyyy-MM-ddTHH:mm:ss, with no offset
                // and no fractional seconds.
                filterBuilder.Append($"from={filter.FromDate.Value:s}&to={filter.ToDate.Value:s}");

            }
            else
            {
                // With no dates, the range covers the whole of today: from is midnight and to is
                // one tick before the next midnight, which the "s" format renders as 00:00:00 and
                // 23:59:59 of the same day.
                var today = _dateTimeProvider.Today();
                filterBuilder.Append($"from={today.Date:s}&to={today.AddDays(1).AddTicks(-1):s}");
            }

            // A page number of zero or less becomes 1 and a page count of zero or less becomes 20,
            // so a default-constructed filter yields pagenumber=1&pagecount=20.
            filterBuilder.Append($"&pagenumber={(filter.PageNumber <= 0 ? 1 : filter.PageNumber)}");
            filterBuilder.Append($"&pagecount={(filter.PageCount <= 0 ? 20 : filter.PageCount)}");

            // Each optional term is appended only when it holds text other than whitespace, and
            // its value goes in as given, without escaping.
            if (!string.IsNullOrWhiteSpace(filter.Status))
            {
                filterBuilder.Append($"&status={filter.Status}");
            }
            if (!string.IsNullOrWhiteSpace(filter.SiteId))
            {
                filterBuilder.Append($"&siteid={filter.SiteId}");
            }
            if (!string.IsNullOrWhiteSpace(filter.ConsignmentReference))
            {
                filterBuilder.Append($"&consignmentreference={filter.ConsignmentReference}");
            }
            if (!string.IsNullOrWhiteSpace(filter.SortColumn))
            {
                filterBuilder.Append($"&sortcolumn={filter.SortColumn}");
            }
            if (!string.IsNullOrWhiteSpace(filter.SortOrder))
            {
                filterBuilder.Append($"&sortorder={filter.SortOrder}");
            }

            // The query always starts with from=, so only the terms after it need a leading
            // ampersand.
            return $"{_consignmentApiUrl}/consignment/cc?{filterBuilder}";
        }

        public IRequestMeta<Consignment, BadRequest> CreateGetConsignmentForContainerIdRequestMeta(string containerId)
        {
            // Uri.EscapeDataString percent-encodes the id, so characters such as / or ? stay
            // inside this one path segment.
            var url = $"{_consignmentApiUrl}/consignment/cc/containerid/{Uri.EscapeDataString(containerId)}";

            return _requestMetaHelper.CreateRequest<Consignment, BadRequest>(url, Method.GET);
        }

        public IRequestMeta<Consignment, BadRequest> CreateGetConsignmentByConsignmentReferenceRequestMeta(string consignmentReference)
        {
            var url = $"{_consignmentApiUrl}/consignment/cc/consignmentreference/{Uri.EscapeDataString(consignmentReference)}";

            return _requestMetaHelper.CreateRequest<Consignment, BadRequest>(url, Method.GET);
        }

        public IRequestMeta<ResponseMessage, BadRequest> CreateUpdateConsignmentStatusRequestMeta(CompleteOrder consignment)
        {
            var url = $"{_consignmentApiUrl}/consignment/cc/update";
            // The status update and the completion call send the same CompleteOrder body and
            // differ only in path.
            var content = new StringContent(JsonConvert.SerializeObject(consignment, GetSerializerSettings()), Encoding.UTF8, "application/json");

            return _requestMetaHelper.CreateRequest<ResponseMessage, BadRequest>(url, Method.POST, content);
        }

        public IRequestMeta<ResponseMessage, BadRequest> CreateUpdateConsignmentRequestMeta(UpdateOrder consignment)
        {
            // Updates post to the bare /consignment/cc path with UpdateOrder, which has no
            // completion time, signature or task results.
            var url = $"{_consignmentApiUrl}/consignment/cc";
            var content = new StringContent(JsonConvert.SerializeObject(consignment, GetSerializerSettings()), Encoding.UTF8, "application/json");

            return _requestMetaHelper.CreateRequest<ResponseMessage, BadRequest>(url, Method.POST, content);
        }

        public IRequestMeta<ResponseMessage, BadRequest> CreateCompleteConsignmentRequestMeta(CompleteOrder consignment)
        {
            var url = $"{_consignmentApiUrl}/consignment/cc/complete";
            var content = new StringContent(JsonConvert.SerializeObject(consignment, GetSerializerSettings()), Encoding.UTF8, "application/json");

            return _requestMetaHelper.CreateRequest<ResponseMessage, BadRequest>(url, Method.POST, content);
        }

        public IRequestMeta<System.Collections.Generic.IEnumerable<Site>, BadRequest> CreateGetUserSitesRequestMeta(string username)
        {
            // The user name travels as the escaped userid query value, and this path sits outside
            // the cc segment.
            var url = $"{_consignmentApiUrl}/consignment/usersites?userid={Uri.EscapeDataString(username)}";

            return _requestMetaHelper.CreateRequest<System.Collections.Generic.IEnumerable<Site>, BadRequest>(url, Method.GET);
        }

        public IRequestMeta<bool, BadRequest> CreateSendDeviceLogsRequestMeta(DeviceLog deviceLogDetails)
        {
            var url = $"{_consignmentApiUrl}/consignment/cc/senddevicelogs";
            var content = new StringContent(JsonConvert.SerializeObject(deviceLogDetails, GetSerializerSettings()), Encoding.UTF8, "application/json");

            // Device logs are sent with PUT, and the success type is a bool.
            return _requestMetaHelper.CreateRequest<bool, BadRequest>(url, Method.PUT, content);
        }

        public IRequestMeta<TmcUserInformation, BadRequest> CreateGetUserIdentityFromUsernameInTmcRequestMeta(
            string username)
        {
            var url = $"{_consignmentApiUrl}/consignment/cc/useridentityfromusername/{Uri.EscapeDataString(username)}";

            return _requestMetaHelper.CreateRequest<TmcUserInformation, BadRequest>(url, Method.GET);
        }

        public IRequestMeta<TmcUserInformation, BadRequest> CreateValidateSsoUserInTmcRequestMeta(string elnobexUserId)
        {
            var url = $"{_consignmentApiUrl}/consignment/cc/useridentityfromtmc/{Uri.EscapeDataString(elnobexUserId)}";

            return _requestMetaHelper.CreateRequest<TmcUserInformation, BadRequest>(url, Method.GET);
        }

        /// <summary>
        /// Both authentication calls PUT the same credential body; this one expects a bool, while
        /// the V2 path returns TmcUserInformation.
        /// </summary>
        public IRequestMeta<bool, BadRequest> CreateAuthenticateUserInTmcRequestMeta(string username, string password)
        {
            var url = $"{_consignmentApiUrl}/consignment/users/authenticate";
            var content = BuildAuthenticateTmcUserContent(username, password);

            return _requestMetaHelper.CreateRequest<bool, BadRequest>(url, Method.PUT, content);
        }

        public IRequestMeta<TmcUserInformation, BadRequest> CreateAuthenticateUserInTmcV2RequestMeta(string username, string password)
        {
            var url = $"{_consignmentApiUrl}/consignment/cc/users/authenticatetmcuser";
            var content = BuildAuthenticateTmcUserContent(username, password);

            return _requestMetaHelper.CreateRequest<TmcUserInformation, BadRequest>(url, Method.PUT, content);
        }

        /// <summary>
        /// Serializes a dictionary, so the body is a JSON object with exactly the properties
        /// Username and Password.
        /// </summary>
        private StringContent BuildAuthenticateTmcUserContent(string username, string password)
        {
            var credentials = new System.Collections.Generic.Dictionary<string, string>
            {
                { "Username", username },
                { "Password", password }
            };

            return new StringContent(JsonConvert.SerializeObject(credentials, GetSerializerSettings()), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Creates new settings on every call. RoundtripKind writes each DateTime with its kind
        /// kept (UTC, local or unspecified), and DateParseHandling only affects reading JSON.
        /// </summary>
        private static JsonSerializerSettings GetSerializerSettings()
        {
            return new JsonSerializerSettings
            {
                DateParseHandling = DateParseHandling.DateTimeOffset,
                DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind
            };
        }
    }
}
