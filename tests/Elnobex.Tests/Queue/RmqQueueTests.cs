using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Couchbase.Lite;
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.IocContainer.IoC;
using Elnobex.Mobile.Logging;
using Elnobex.Mobile.RMQService;
using Elnobex.Mobile.RMQService.Android;
using Elnobex.Mobile.RMQService.Core;
using Elnobex.Mobile.RMQService.HttpClient;
using Elnobex.Mobile.RMQService.Services;
using Elnobex.Tests.Tracking;
using Xunit;

namespace Elnobex.Tests.Queue
{
    public class RmqQueueTests : IDisposable
    {
        private class FakeServer : IHttpClientProvider, IHttpClientWrapper
        {
            private readonly Queue<HttpStatusCode> _answers;
            public readonly List<(HttpMethod Method, Uri Uri, string Body)> Requests = new List<(HttpMethod, Uri, string)>();

            public FakeServer(params HttpStatusCode[] answers)
            {
                _answers = new Queue<HttpStatusCode>(answers);
            }

            public IHttpClientWrapper GetHttpClient() => this;

            public Task<HttpRequestMessage> CreateRequestAsync()
            {
                var request = new HttpRequestMessage();
                request.Headers.TryAddWithoutValidation("Authorization", "Basic ZHJpdmVyOnNlY3JldA==");
                return Task.FromResult(request);
            }

            public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage httpRequestMessage, string eventName = null)
            {
                var body = httpRequestMessage.Content == null ? null : await httpRequestMessage.Content.ReadAsStringAsync();
                lock (Requests)
                {
                    Requests.Add((httpRequestMessage.Method, httpRequestMessage.RequestUri, body));
                }

                return new HttpResponseMessage(_answers.Dequeue());
            }
        }

        private class RecordingArchive : IArchiveService
        {
            public readonly List<(IRmqMessage Message, string AuthToken)> Archived = new List<(IRmqMessage, string)>();

            public void ArchiveMessage(IRmqMessage message, string authToken) => Archived.Add((message, authToken));
        }

        private class HookedLogger : TestLogger, ILogger
        {
            public Action<string> Hook;

            public new void LogMessage(LogLevel level, string text, string fileName = "", params object[] args) => Hook?.Invoke(text);
        }

        private readonly string _directory = Path.Combine(Path.GetTempPath(), "rmq-tests-" + Guid.NewGuid().ToString("N"));
        private readonly List<CouchbaseDataService> _databases = new List<CouchbaseDataService>();
        private readonly Container _container = new Container();

        public RmqQueueTests()
        {
            Directory.CreateDirectory(_directory);
            _container.BindToConstant<ILogger>(new TestLogger());
            ServiceLocator.SetContainer(_container);
        }

        public void Dispose()
        {
            _databases.ForEach(x => x.Database?.Close());
            Directory.Delete(_directory, true);
        }

        private RmqDataStore OpenStore()
        {
            var database = new CouchbaseDataService();
            database.Init("rmq", new DatabaseConfiguration { Directory = _directory });
            _databases.Add(database);
            return new RmqDataStore(database, new TestLogger());
        }

        private static RmqMessage Message(string url, string json = null) => new RmqMessage
        {
            Url = url,
            Method = HttpMethod.Post,
            Content = json == null ? null : Encoding.UTF8.GetBytes(json),
            EventName = "TrackedEvent"
        };

        private RmqProcessorAndroidImp Processor(IRmqData store, FakeServer server, IArchiveService archive)
        {
            _container.BindToConstant<IRmqData>(store);
            _container.BindToConstant<IHttpClientProvider>(server);
            _container.BindToConstant<IArchiveService>(archive);
            return new RmqProcessorAndroidImp();
        }

        [Fact]
        public void QueuedMessageIsSentAndLeavesTheQueueWhenTheServerAccepts()
        {
            var store = OpenStore();
            var server = new FakeServer(HttpStatusCode.OK);
            store.Add(Message("http://localhost/api/journeys/7/status", "{\"status\":\"Started\"}"));

            var processor = Processor(store, server, new RecordingArchive());
            processor.Process(CancellationToken.None);

            var request = Assert.Single(server.Requests);
            Assert.Equal(HttpMethod.Post, request.Method);
            Assert.Equal("http://localhost/api/journeys/7/status", request.Uri.ToString());
            Assert.Equal("{\"status\":\"Started\"}", request.Body);
            Assert.Equal(0, store.Count());
            Assert.Equal(RmqProcessorState.Stopped, processor.State);
        }

        [Fact]
        public async Task ServerErrorKeepsTheMessageAndRetriesAfterAGrowingDelay()
        {
            var store = OpenStore();
            var server = new FakeServer(HttpStatusCode.ServiceUnavailable, HttpStatusCode.Accepted);
            store.Add(Message("http://localhost/api/events"));
            var processor = Processor(store, server, new RecordingArchive());
            var unexpected = new List<HttpStatusCode>();
            processor.UnexpectedResponseEvent += (sender, e) => unexpected.Add(e.Response.StatusCode);

            var run = Task.Run(() => processor.Process(CancellationToken.None));
            var waited = 0;
            while (processor.State != RmqProcessorState.Idle && waited++ < 200)
            {
                await Task.Delay(25);
            }

            Assert.Equal(RmqProcessorState.Idle, processor.State);
            Assert.Single(server.Requests);
            Assert.Equal(1, store.Count());
            Assert.Equal(new[] { HttpStatusCode.ServiceUnavailable }, unexpected);

            processor.Notify();
            await run.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal(2, server.Requests.Count);
            Assert.Equal(0, store.Count());

            var delays = new DelayPatternState();
            Assert.Equal(new[] { 6, 6, 12, 20, 40, 60, 80, 110, 130, 150, 150 }, Enumerable.Range(0, 11).Select(x => delays.NextInMs() / 1000));
        }

        [Fact]
        public void ProcessInBackground_StartsNoSecondLoopAsOneStarts_AndSendsAMessageQueuedAsItEnds()
        {
            var store = OpenStore();
            var server = new FakeServer(HttpStatusCode.OK);
            var logger = new HookedLogger();
            _container.RemoveBinding<ILogger>();
            _container.BindToConstant<ILogger>(logger);
            _container.BindToConstant<IRmqProcessor>(Processor(store, server, new RecordingArchive()));
            _container.BindToConstant<IRmqService>(null);
            var service = new AndroidRmqService();
            service.OnCreate();
            var lines = new List<string>();
            int Count(string text) { lock (lines) return lines.Count(x => x == text); }
            var loopsAtStart = 0;
            logger.Hook = text =>
            {
                lock (lines) lines.Add(text);
                // The app calls again just before the loop sets Busy, and with a new message just before it sets Stopped;
                // the loop goes on once the call has nudged it or started a loop of its own.
                if ((text != "Process" && text != "ProcessMessages; next message was null") || Count(text) > 1)
                    return;
                if (text != "Process")
                    store.Add(Message("http://localhost/api/late"));
                var answers = Count("Process") + Count("Notify; Requesting for Cancellation.");
                service.ProcessInBackground();
                SpinWait.SpinUntil(() => Count("Process") + Count("Notify; Requesting for Cancellation.") > answers, TimeSpan.FromSeconds(10));
                if (text == "Process")
                    loopsAtStart = Count("Process");
            };

            service.ProcessInBackground();
            SpinWait.SpinUntil(() => server.Requests.Count > 0 && store.Count() == 0, TimeSpan.FromSeconds(10));

            Assert.Equal(1, loopsAtStart);
            Assert.Equal("http://localhost/api/late", Assert.Single(server.Requests).Uri.ToString());
        }

        [Fact]
        public void BadRequestIsArchivedWithItsAuthorisationAndRemoved()
        {
            var store = OpenStore();
            var archive = new RecordingArchive();
            store.Add(Message("http://localhost/api/consignments/3", "{}"));

            Processor(store, new FakeServer(HttpStatusCode.BadRequest), archive).Process(CancellationToken.None);

            var archived = Assert.Single(archive.Archived);
            Assert.Equal("http://localhost/api/consignments/3", archived.Message.Url);
            Assert.Equal("Basic ZHJpdmVyOnNlY3JldA==", archived.AuthToken);
            Assert.Equal(0, store.Count());
        }

        [Fact]
        public void TheOldestMessageGoesFirst_PastTheNinth()
        {
            var store = OpenStore();
            foreach (var n in Enumerable.Range(1, 11))
                store.Add(Message("http://localhost/api/" + n));
            store.Remove(store.GetNext());

            Assert.Equal("http://localhost/api/2", store.GetNext().Url);
            Assert.Equal(Enumerable.Range(2, 10).Select(n => n.ToString()), store.GetAllMessages().Select(x => x.Id));
        }

        [Fact]
        public void TwoStoresOnOneDatabaseNeverGiveTheSameId()
        {
            var store = OpenStore();
            var other = new RmqDataStore(_databases.Single(), new TestLogger());
            store.Add(Message("http://localhost/api/a"));
            other.Add(Message("http://localhost/api/b"));
            store.Add(Message("http://localhost/api/c"));

            Assert.Equal(new[] { "1", "2", "3" }, store.GetAllMessages().Select(x => x.Id));
            Assert.Equal("http://localhost/api/b", store.GetAllMessages()[1].Url);
        }

        [Fact]
        public void QueuedMessagesAreKeptAcrossARestart()
        {
            var store = OpenStore();
            store.Add(Message("http://localhost/api/a", "{\"n\":1}"));
            store.Add(Message("http://localhost/api/b"));
            _databases.ForEach(x => x.Database.Close());
            _databases.Clear();

            var reopened = OpenStore();
            var next = reopened.GetNext();
            reopened.Add(Message("http://localhost/api/c"));

            Assert.Equal("http://localhost/api/a", next.Url);
            Assert.Equal("{\"n\":1}", Encoding.UTF8.GetString(next.Content));
            Assert.Equal(HttpMethod.Post, next.Method);
            Assert.Equal(new[] { "1", "2", "3" }, reopened.GetAllMessages().Select(x => x.Id));
        }
    }
}
