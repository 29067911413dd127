// Stand-in for Couchbase Lite's replicator (Couchbase.Lite.Sync). It talks plain HTTP with JSON to
// the sync-gateway stand-in (stubs/Servers/SyncGateway.cs): POST {target}/_bulk_docs sends the
// documents changed here since the last push; GET {target}/_changes?since=N&channels=a,b brings the
// server's changes since its sequence N. ws/wss targets are reached as http/https. When the server
// cannot be reached the status turns Offline with the error; a continuous replicator tries again.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite.Sync
{
	public enum ReplicatorType
	{
		PushAndPull,
		Push,
		Pull
	}

	[Flags]
	public enum DocumentFlags
	{
		Deleted = 1,
		AccessRemoved = 2
	}

	public enum ReplicatorActivityLevel
	{
		Stopped,
		Offline,
		Connecting,
		Idle,
		Busy
	}

	public struct ReplicatorProgress
	{
		internal ReplicatorProgress(ulong completed, ulong total)
		{
			Completed = completed;
			Total = total;
		}

		public ulong Completed { get; }

		public ulong Total { get; }
	}

	public struct ReplicatorStatus
	{
		internal ReplicatorStatus(ReplicatorActivityLevel activity, ReplicatorProgress progress, Exception error)
		{
			Activity = activity;
			Progress = progress;
			Error = error;
		}

		public ReplicatorActivityLevel Activity { get; }

		public ReplicatorProgress Progress { get; }

		public Exception Error { get; }
	}

	public sealed class ReplicatorStatusChangedEventArgs : EventArgs
	{
		internal ReplicatorStatusChangedEventArgs(ReplicatorStatus status)
		{
			Status = status;
		}

		public ReplicatorStatus Status { get; }
	}

	public sealed class ReplicatedDocument
	{
		internal ReplicatedDocument(string id, DocumentFlags flags, CouchbaseException error)
		{
			Id = id;
			Flags = flags;
			Error = error;
		}

		public string Id { get; }

		public DocumentFlags Flags { get; }

		public CouchbaseException Error { get; }
	}

	public sealed class DocumentReplicationEventArgs : EventArgs
	{
		internal DocumentReplicationEventArgs(bool isPush, IReadOnlyList<ReplicatedDocument> documents)
		{
			IsPush = isPush;
			Documents = documents;
		}

		public bool IsPush { get; }

		public IReadOnlyList<ReplicatedDocument> Documents { get; }
	}

	public interface IEndpoint
	{
	}

	public sealed class URLEndpoint : IEndpoint
	{
		public URLEndpoint(Uri url)
		{
			Url = url ?? throw new ArgumentNullException(nameof(url));
		}

		public Uri Url { get; }
	}

	public abstract class Authenticator
	{
		internal abstract AuthenticationHeaderValue Header { get; }
	}

	public sealed class BasicAuthenticator : Authenticator
	{
		public BasicAuthenticator(string username, string password)
		{
			Username = username;
			Password = password;
		}

		public string Username { get; }

		public string Password { get; }

		internal override AuthenticationHeaderValue Header =>
			new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"{Username}:{Password}")));
	}

	public sealed class ReplicatorConfiguration
	{
		public ReplicatorConfiguration(Database database, IEndpoint target)
		{
			Database = database ?? throw new ArgumentNullException(nameof(database));
			Target = target ?? throw new ArgumentNullException(nameof(target));
		}

		public Database Database { get; }

		public IEndpoint Target { get; }

		public ReplicatorType ReplicatorType { get; set; } = ReplicatorType.PushAndPull;

		public bool Continuous { get; set; }

		public Authenticator Authenticator { get; set; }

		/// <summary>The server channels to pull from; none means all.</summary>
		public IList<string> Channels { get; set; }

		public Func<Document, DocumentFlags, bool> PushFilter { get; set; }

		public Func<Document, DocumentFlags, bool> PullFilter { get; set; }
	}

	public sealed class ListenerToken
	{
		internal ListenerToken(Delegate handler)
		{
			Handler = handler;
		}

		internal Delegate Handler { get; }
	}

	public sealed class Replicator : IDisposable
	{
		// On the phone's network, which reaches servers through its hosts file.
		static readonly HttpClient Http = new HttpClient(new Xamarin.Android.Net.AndroidClientHandler()) { Timeout = TimeSpan.FromSeconds(30) };
		static readonly TimeSpan PollInterval = TimeSpan.FromSeconds(2);

		readonly List<ListenerToken> _listeners = new List<ListenerToken>();
		readonly object _lock = new object();
		CancellationTokenSource _stop;

		public Replicator(ReplicatorConfiguration config)
		{
			Config = config ?? throw new ArgumentNullException(nameof(config));
			Status = new ReplicatorStatus(ReplicatorActivityLevel.Stopped, default(ReplicatorProgress), null);
		}

		public ReplicatorConfiguration Config { get; }

		public ReplicatorStatus Status { get; private set; }

		public ListenerToken AddChangeListener(EventHandler<ReplicatorStatusChangedEventArgs> handler) => AddListener(handler);

		public ListenerToken AddDocumentReplicationListener(EventHandler<DocumentReplicationEventArgs> handler) => AddListener(handler);

		public void RemoveChangeListener(ListenerToken token)
		{
			lock (_listeners)
				_listeners.Remove(token);
		}

		public void Start()
		{
			lock (_lock)
			{
				if (_stop != null)
					return;
				_stop = new CancellationTokenSource();
				var stop = _stop.Token;
				Task.Run(() => Run(stop));
			}
		}

		public void Stop()
		{
			lock (_lock)
			{
				_stop?.Cancel();
				_stop = null;
			}
		}

		public void Dispose() => Stop();

		ListenerToken AddListener(Delegate handler)
		{
			var token = new ListenerToken(handler);
			lock (_listeners)
				_listeners.Add(token);
			return token;
		}

		async Task Run(CancellationToken stop)
		{
			SetStatus(ReplicatorActivityLevel.Connecting, 0, 0, null);
			while (!stop.IsCancellationRequested)
			{
				try
				{
					var pushed = Config.ReplicatorType == ReplicatorType.Pull ? 0 : await Push(stop);
					var pulled = Config.ReplicatorType == ReplicatorType.Push ? 0 : await Pull(stop);
					var done = (ulong)(pushed + pulled);
					SetStatus(Config.Continuous ? ReplicatorActivityLevel.Idle : ReplicatorActivityLevel.Stopped, done, done, null);
					if (!Config.Continuous)
						break;
				}
				catch (Exception e) when (!stop.IsCancellationRequested)
				{
					// An unreachable server leaves a continuous replicator offline, to try again; any
					// other failure stops it.
					var offline = Config.Continuous && (e is HttpRequestException || e is TaskCanceledException);
					var error = e is HttpRequestException || e is TaskCanceledException
						? new CouchbaseNetworkException($"{TargetUrl()} could not be reached: {e.Message}")
						: (Exception)new CouchbaseLiteException(e.Message);
					SetStatus(offline ? ReplicatorActivityLevel.Offline : ReplicatorActivityLevel.Stopped, 0, 0, error);
					if (!offline)
						break;
				}
				try
				{
					// Between passes, a continuous replicator here waits two seconds and then asks
					// again. Couchbase Lite instead keeps a WebSocket open and receives changes as
					// they happen.
					await Task.Delay(PollInterval, stop);
				}
				catch (TaskCanceledException)
				{
				}
			}
			if (stop.IsCancellationRequested)
				SetStatus(ReplicatorActivityLevel.Stopped, Status.Progress.Completed, Status.Progress.Total, null);
			lock (_lock)
			{
				if (_stop?.Token == stop)
					_stop = null;
			}
		}

		async Task<int> Push(CancellationToken stop)
		{
			var store = Config.Database.Store;
			List<KeyValuePair<string, Store.Record>> changes;
			long pushed;
			lock (store)
			{
				pushed = Checkpoint(store).Pushed;
				changes = store.Documents.Where(d => d.Value.Sequence > pushed && !d.Value.Pulled).OrderBy(d => d.Value.Sequence).ToList();
			}
			if (changes.Count == 0)
				return 0;

			// Pushed documents are always reported without an error, and a failed request reports
			// none of them. Couchbase Lite reports each document that failed, together with its
			// error.
			var sent = new List<ReplicatedDocument>();
			var docs = new JArray();
			foreach (var change in changes)
			{
				var flags = change.Value.Deleted ? DocumentFlags.Deleted : 0;
				if (Config.PushFilter != null && !Config.PushFilter(new Document(change.Key, change.Value.Body, change.Value.Sequence), flags))
					continue;
				var doc = (JObject)change.Value.Body.DeepClone();
				doc["_id"] = change.Key;
				doc["_deleted"] = change.Value.Deleted;
				docs.Add(doc);
				sent.Add(new ReplicatedDocument(change.Key, flags, null));
			}
			if (docs.Count > 0)
			{
				var body = new JObject { ["docs"] = docs }.ToString(Formatting.None);
				using (var response = await Send(HttpMethod.Post, "/_bulk_docs", new StringContent(body, Encoding.UTF8, "application/json"), stop))
					response.EnsureSuccessStatusCode();
			}
			lock (store)
			{
				Checkpoint(store).Pushed = changes.Max(c => c.Value.Sequence);
				store.Write();
			}
			if (sent.Count > 0)
				Raise(new DocumentReplicationEventArgs(true, sent));
			return sent.Count;
		}

		async Task<int> Pull(CancellationToken stop)
		{
			var store = Config.Database.Store;
			long since;
			lock (store)
				since = Checkpoint(store).Pulled;
			var query = $"/_changes?since={since}";
			if (Config.Channels != null && Config.Channels.Count > 0)
				query += "&channels=" + Uri.EscapeDataString(string.Join(",", Config.Channels));

			JObject answer;
			using (var response = await Send(HttpMethod.Get, query, null, stop))
			{
				response.EnsureSuccessStatusCode();
				var text = await response.Content.ReadAsStringAsync();
				answer = JsonConvert.DeserializeObject<JObject>(text, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
			}

			var received = new List<ReplicatedDocument>();
			lock (store)
			{
				foreach (JObject change in (JArray)answer["results"])
				{
					var id = (string)change["id"];
					var flags = ((bool?)change["deleted"] == true ? DocumentFlags.Deleted : 0)
						| ((bool?)change["removed"] == true ? DocumentFlags.AccessRemoved : 0);
					var body = (JObject)change["doc"] ?? new JObject();
					body.Remove("_id");
					body.Remove("_deleted");
					if (Config.PullFilter != null && !Config.PullFilter(new Document(id, body, 0), flags))
						continue;
					if ((flags & DocumentFlags.AccessRemoved) != 0)
						store.Documents.Remove(id);
					else
						store.Put(id, body, (flags & DocumentFlags.Deleted) != 0, true);
					received.Add(new ReplicatedDocument(id, flags, null));
				}
				Checkpoint(store).Pulled = (long)answer["last_seq"];
				store.Write();
			}
			if (received.Count > 0)
				Raise(new DocumentReplicationEventArgs(false, received));
			return received.Count;
		}

		Task<HttpResponseMessage> Send(HttpMethod method, string path, HttpContent content, CancellationToken stop)
		{
			var request = new HttpRequestMessage(method, TargetUrl() + path) { Content = content };
			request.Headers.Authorization = Config.Authenticator?.Header;
			return Http.SendAsync(request, stop);
		}

		string TargetUrl()
		{
			var url = ((URLEndpoint)Config.Target).Url;
			var scheme = url.Scheme == "wss" ? "https" : url.Scheme == "ws" ? "http" : url.Scheme;
			return new UriBuilder(url) { Scheme = scheme, Port = url.IsDefaultPort ? -1 : url.Port }.Uri.ToString().TrimEnd('/');
		}

		Store.Checkpoint Checkpoint(Store store)
		{
			var key = ((URLEndpoint)Config.Target).Url.ToString();
			if (!store.Checkpoints.TryGetValue(key, out var checkpoint))
				store.Checkpoints[key] = checkpoint = new Store.Checkpoint();
			return checkpoint;
		}

		void SetStatus(ReplicatorActivityLevel activity, ulong completed, ulong total, Exception error)
		{
			// A continuous replicator polls; a poll that changed nothing is not reported.
			if (activity == Status.Activity && completed == 0 && error == null && Status.Error == null)
				return;
			Status = new ReplicatorStatus(activity, new ReplicatorProgress(completed, total), error);
			Raise(new ReplicatorStatusChangedEventArgs(Status));
		}

		void Raise<TArgs>(TArgs args) where TArgs : EventArgs
		{
			List<EventHandler<TArgs>> handlers;
			lock (_listeners)
				handlers = _listeners.Select(l => l.Handler).OfType<EventHandler<TArgs>>().ToList();
			foreach (var handler in handlers)
				handler(this, args);
		}
	}
}
