/*
 * Sends a consignment status update through MicroServiceClient against Answer, a single object
 * that acts as client provider, HTTP client wrapper, meta-factory provider and request sender, and
 * answers with 400 and a fixed JSON body. Only the consignment factory is available; the other
 * factory getters throw NotSupportedException. The test shows that the error body's type decides
 * the exception: a Status error naming the order's current status gives OrderStatusException, and
 * another type gives ApiException carrying the field text.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Elnobex.Mobile.Communication.Helpers;
using Elnobex.Mobile.Communication.Interfaces;
using Elnobex.Mobile.Communication.MetaFactories;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.RequestMeta.Clients.HttpClient.Extensions;
using Elnobex.RequestMeta.Core;
using Elnobex.RequestMeta.Core.Client;
using Elnobex.SmartFlow.Communications.Http;
using Elnobex.SmartFlow.Communications.MicroService;
using Elnobex.SmartFlow.Data.ClickAndCollect.Enums;
using Elnobex.SmartFlow.Exceptions;
using Xunit;

namespace Elnobex.Tests.ClickAndCollect
{
    /// <summary>
    /// The consignment API refuses a status update: an order another user already moved on gives
    /// that status, so the app can say why; any other refusal gives the server's message.
    /// </summary>
    public class OrderStatusUpdateTests
    {
        private class Answer : IMicroServiceClientProvider, IAppClientWrapper<HttpRequestMessage, HttpResponseMessage>, IMetaFactoryProvider, IRequestSender
        {
            private readonly string _body;

            public Answer(string body) => _body = body;

            /// <summary>
            /// Returns itself, so the client's HTTP calls come back to SendRequestAsync below.
            /// </summary>
            public IAppClientWrapper<HttpRequestMessage, HttpResponseMessage> GetClient() => this;

            public void UpdateClient() { }

            /// <summary>
            /// Ignores the request and the auth type: every call gets 400 Bad Request with the body
            /// passed to the constructor.
            /// </summary>
            public Task<HttpResponseMessage> SendRequestAsync(HttpRequestMessage request, AuthType authType) =>
                Task.FromResult(new HttpResponseMessage(HttpStatusCode.BadRequest) { Content = new StringContent(_body, Encoding.UTF8, "application/json") });

            public IConsignmentApiRequestMetaFactory GetConsignmentApiRequestMetaFactory() =>
                new ConsignmentApiRequestMetaFactory("https://live.fleet-platform.example", new DateTimeProvider(), new RequestMetaHelper());

            public IReasonCodeApiRequestMetaFactory GetReasonCodeApiRequestMetaFactory() => throw new NotSupportedException();

            public IMobileProvisioningApiRequestMetaFactory GetMobileProvisioningApiRequestMetaFactory() => throw new NotSupportedException();

            public WorkflowApiRequestMetaFactory GetWorkflowApiRequestMetaFactory() => throw new NotSupportedException();

            /// <summary>
            /// Sends the meta's request through the given provider; eventName and raiseEvent are
            /// ignored.
            /// </summary>
            public Task<IAppClientResponse<HttpResponseMessage, TSuccessObject, TUnsuccessfulObject>> SendRequestAsync<TSuccessObject, TUnsuccessfulObject>(
                IRequestMeta<TSuccessObject, TUnsuccessfulObject> requestMeta, IAppClientProvider<HttpRequestMessage, HttpResponseMessage> appClientProvider, string eventName, bool raiseEvent = true) =>
                requestMeta.SendRequestAsync(appClientProvider);
        }

        private static Task UpdateStatus(string answer)
        {
            var server = new Answer(answer);
            // The same object fills the first three constructor parameters, and the fourth is
            // null.
            var client = new MicroServiceClient(server, server, server, null);
            return client.UpdateConsignmentStatusAsync(new CompleteOrder { ConsignmentReference = "CC1001", Status = "PickingStarted" });
        }

        [Fact]
        public async Task AnOrderAlreadyMovedOnGivesItsStatus_OtherRefusalsTheServersMessage()
        {
            var moved = await Assert.ThrowsAsync<OrderStatusException>(() =>
                UpdateStatus("[{\"type\":\"Status\",\"field\":\"Failed to update consignment: 'CC1001' as it is already 'CollectionReady'\"}]"));
            // The status quoted at the end of the field, CollectionReady, is the one the exception
            // carries.
            Assert.Equal(OrderStatus.CollectionReady, moved.OrderStatus);

            var refused = await Assert.ThrowsAsync<ApiException>(() =>
                UpdateStatus("[{\"type\":\"NotFound\",\"field\":\"Consignment 'CC1001' not found\"}]"));
            // The field text becomes the exception message unchanged.
            Assert.Equal("Consignment 'CC1001' not found", refused.Message);
        }
    }
}
