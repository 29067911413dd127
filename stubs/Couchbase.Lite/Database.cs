// Stand-in for Couchbase Lite's Database, DatabaseConfiguration, Document and MutableDocument: the
// documents of a database are kept in one JSON file, <directory>/<name>.cblite2.json. Every open
// Database on the same file in this process shares one copy; it is read again once all are closed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Couchbase.Lite
{
	public sealed class DatabaseConfiguration
	{
		/// <summary>The app's own files folder, where Xamarin keeps the Personal folder.</summary>
		public string Directory { get; set; } = DefaultDirectory();

		static string DefaultDirectory()
		{
			var personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			return string.IsNullOrEmpty(personal) ? System.IO.Directory.GetCurrentDirectory() : personal;
		}
	}

	public sealed class Database : IDisposable
	{
		static readonly Dictionary<string, Store> OpenStores = new Dictionary<string, Store>();
		Store _store;

		public Database(string name, DatabaseConfiguration configuration = null)
		{
			Name = name ?? throw new ArgumentNullException(nameof(name));
			Config = configuration ?? new DatabaseConfiguration();
			Path = System.IO.Path.Combine(Config.Directory, name + ".cblite2.json");
			lock (OpenStores)
			{
				if (!OpenStores.TryGetValue(Path, out _store))
					OpenStores[Path] = _store = Store.Read(Path);
				_store.Users++;
			}
		}

		public string Name { get; }

		public string Path { get; }

		public DatabaseConfiguration Config { get; }

		public ulong Count
		{
			get
			{
				lock (Store)
					return (ulong)Store.Live().Count();
			}
		}

		internal Store Store => _store ?? throw new InvalidOperationException("The database is closed.");

		/// <summary>The document, or null if there is none (or it was deleted or has expired).</summary>
		public Document GetDocument(string id)
		{
			if (id == null)
				throw new ArgumentNullException(nameof(id));
			lock (Store)
			{
				var record = Store.Live().FirstOrDefault(r => r.Key == id).Value;
				return record == null ? null : new Document(id, record.Body, record.Sequence);
			}
		}

		public void Save(MutableDocument document)
		{
			lock (Store)
			{
				Store.Put(document.Id, document.Body, false, false);
				Store.Write();
			}
		}

		/// <summary>Deletes the document, leaving a deletion that the replicator pushes.</summary>
		public void Delete(Document document)
		{
			lock (Store)
			{
				Store.Put(document.Id, new JObject(), true, false);
				Store.Write();
			}
		}

		public void Purge(Document document) => Purge(document.Id);

		/// <summary>Removes every trace of the document here; the server keeps its copy.</summary>
		public void Purge(string docId)
		{
			if (docId == null)
				throw new ArgumentNullException(nameof(docId));
			lock (Store)
			{
				if (!Store.Documents.Remove(docId))
					throw new CouchbaseLiteException($"Document {docId} not found.");
				Store.Write();
			}
		}

		/// <summary>The document is purged once the time has come; null takes the expiration off.</summary>
		public bool SetDocumentExpiration(string docId, DateTimeOffset? expiration)
		{
			lock (Store)
			{
				if (!Store.Documents.TryGetValue(docId, out var record))
					throw new CouchbaseLiteException($"Document {docId} not found.");
				record.Expiration = expiration;
				Store.Write();
				return true;
			}
		}

		public DateTimeOffset? GetDocumentExpiration(string docId)
		{
			lock (Store)
				return Store.Documents.TryGetValue(docId, out var record) ? record.Expiration : null;
		}

		public void Close()
		{
			lock (OpenStores)
			{
				if (_store != null && --_store.Users == 0)
					OpenStores.Remove(Path);
				_store = null;
			}
		}

		public void Dispose() => Close();
	}

	public class Document
	{
		internal Document(string id, JObject body, long sequence)
		{
			Id = id;
			Body = (JObject)body.DeepClone();
			Sequence = (ulong)sequence;
		}

		public string Id { get; }

		public ulong Sequence { get; }

		internal JObject Body { get; }

		public int Count => Body.Count;

		public ICollection<string> Keys => Body.Properties().Select(p => p.Name).ToList();

		public bool Contains(string key) => Body.ContainsKey(key);

		/// <summary>The value if it is a string, else null.</summary>
		public string GetString(string key) => Body[key]?.Type == JTokenType.String ? (string)Body[key] : null;

		public object GetValue(string key) => Store.ToValue(Body[key]);

		public Dictionary<string, object> ToDictionary() => (Dictionary<string, object>)Store.ToValue(Body);

		public MutableDocument ToMutable() => new MutableDocument(Id, ToDictionary());
	}

	public sealed class MutableDocument : Document
	{
		public MutableDocument(string id) : this(id, new Dictionary<string, object>())
		{
		}

		public MutableDocument(string id, IDictionary<string, object> data)
			: base(id ?? Guid.NewGuid().ToString(), Store.ToBody(data), 0)
		{
		}
	}

	public class CouchbaseException : Exception
	{
		public CouchbaseException(string message) : base(message)
		{
		}
	}

	public sealed class CouchbaseLiteException : CouchbaseException
	{
		public CouchbaseLiteException(string message) : base(message)
		{
		}
	}

	public sealed class CouchbaseNetworkException : CouchbaseException
	{
		public CouchbaseNetworkException(string message) : base(message)
		{
		}
	}

	/// <summary>The content of one database file.</summary>
	internal sealed class Store
	{
		static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

		[JsonIgnore]
		public string Path;

		[JsonIgnore]
		public int Users;

		public long LastSequence;

		public Dictionary<string, Record> Documents = new Dictionary<string, Record>();

		/// <summary>Where each replicator (by its target) got to: the last sequence pushed, the server's sequence pulled.</summary>
		public Dictionary<string, Checkpoint> Checkpoints = new Dictionary<string, Checkpoint>();

		public static Store Read(string path)
		{
			var store = File.Exists(path)
				? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path), Settings)
				: new Store();
			store.Path = path;
			return store;
		}

		public void Write()
		{
			System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)));
			File.WriteAllText(Path + ".tmp", JsonConvert.SerializeObject(this, Formatting.Indented));
			if (File.Exists(Path))
				File.Delete(Path);
			File.Move(Path + ".tmp", Path);
		}

		/// <summary>The documents that are neither deleted nor expired; expired ones are purged on the way.</summary>
		public IEnumerable<KeyValuePair<string, Record>> Live()
		{
			var expired = Documents.Where(d => d.Value.Expiration <= DateTimeOffset.UtcNow).Select(d => d.Key).ToList();
			if (expired.Count > 0)
			{
				foreach (var id in expired)
					Documents.Remove(id);
				Write();
			}
			return Documents.Where(d => !d.Value.Deleted).ToList();
		}

		/// <summary>Stores a revision; one that came from the server is not pushed back.</summary>
		public void Put(string id, JObject body, bool deleted, bool pulled)
		{
			Documents.TryGetValue(id, out var record);
			Documents[id] = new Record
			{
				Body = (JObject)body.DeepClone(),
				Deleted = deleted,
				Pulled = pulled,
				Sequence = ++LastSequence,
				Expiration = record?.Expiration
			};
		}

		public static JObject ToBody(IDictionary<string, object> data)
		{
			// Dates and other values are kept in their JSON text form, as Couchbase Lite keeps them.
			return JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(data ?? new Dictionary<string, object>()), Settings);
		}

		public static object ToValue(JToken token)
		{
			switch (token)
			{
				case null:
					return null;
				case JObject obj:
					return obj.Properties().ToDictionary(p => p.Name, p => ToValue(p.Value));
				case JArray array:
					return array.Select(ToValue).ToList();
				default:
					return ((JValue)token).Value;
			}
		}

		internal sealed class Record
		{
			public JObject Body;
			public long Sequence;
			public bool Deleted;
			public bool Pulled;
			public DateTimeOffset? Expiration;
		}

		internal sealed class Checkpoint
		{
			public long Pushed;
			public long Pulled;
		}
	}
}
