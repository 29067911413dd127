// Stand-in for Realm .NET's Realm class: one database, kept as one JSON file at the configuration's
// path. Each instance holds its own objects; a commit writes the whole file, and another instance
// on the same file reads it again when it refreshes or begins a write. Opening a file written with a
// lower schema version runs the configuration's migration callback before the realm is handed out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Realms.Exceptions;
using Realms.Schema;
using Realms.Weaving;

namespace Realms
{
	public class Realm : IDisposable
	{
		/// <summary>Commits made to each file by this process, so an instance knows when it is behind.</summary>
		static readonly Dictionary<string, int> FileVersions = new Dictionary<string, int>();
		static readonly object FileLock = new object();
		static readonly Dictionary<Type, FieldInfo[]> StoredFields = new Dictionary<Type, FieldInfo[]>();
		static readonly Regex BackingField = new Regex("^<(.+)>k__BackingField$");

		readonly Dictionary<string, Table> _tables = new Dictionary<string, Table>();
		readonly Dictionary<string, RawTable> _rawTables = new Dictionary<string, RawTable>();
		Dictionary<long, RealmObject> _objects = new Dictionary<long, RealmObject>();
		readonly bool _readAsDynamic;
		JObject _committed;
		int _version;
		int _writeDepth;
		long _nextId = 1;

		Realm(RealmConfiguration config, bool readAsDynamic)
		{
			Config = config;
			_readAsDynamic = readAsDynamic;
		}

		public RealmConfiguration Config { get; }

		public bool IsClosed { get; private set; }

		public static Realm GetInstance(string databasePath) => GetInstance(new RealmConfiguration(databasePath));

		public static Realm GetInstance(RealmConfiguration config = null)
		{
			config = config ?? RealmConfiguration.DefaultConfiguration;
			var realm = new Realm(config, false);
			lock (FileLock)
			{
				var stored = ReadFile(config.DatabasePath);
				var oldVersion = stored == null ? config.SchemaVersion : (ulong)stored["SchemaVersion"];
				if (oldVersion > config.SchemaVersion)
					throw new RealmException($"Provided schema version {config.SchemaVersion} is less than last set version {oldVersion}.");

				if (oldVersion < config.SchemaVersion && config.ShouldDeleteIfMigrationNeeded)
					stored = null;

				realm.Load(stored ?? EmptyFile());
				if (stored != null && oldVersion < config.SchemaVersion && config.MigrationCallback != null)
				{
					var oldRealm = new Realm(config, true);
					oldRealm.Load(stored);
					config.MigrationCallback(new Migration(oldRealm, realm), oldVersion);
				}
				if (stored == null || oldVersion < config.SchemaVersion)
					realm.WriteFile();
			}
			return realm;
		}

		public static void DeleteRealm(RealmConfiguration configuration)
		{
			lock (FileLock)
			{
				File.Delete(configuration.DatabasePath);
				FileVersions[configuration.DatabasePath] = FileVersion(configuration.DatabasePath) + 1;
			}
		}

		/// <summary>
		/// A BeginWrite inside an open write only raises a depth count in this stub, and nothing
		/// here requires an open write for Add, Remove or property setters; Realm .NET throws for a
		/// write begun inside another and for changes made outside a write transaction.
		/// </summary>
		public Transaction BeginWrite()
		{
			if (_writeDepth == 0)
				Refresh();
			_writeDepth++;
			return new Transaction(this);
		}

		public void Write(Action action)
		{
			using (var transaction = BeginWrite())
			{
				action();
				transaction.Commit();
			}
		}

		/// <summary>Runs the action in a write transaction on this realm.</summary>
		public Task WriteAsync(Action<Realm> action)
		{
			Write(() => action(this));
			return Task.CompletedTask;
		}

		/// <summary>Reads the file again when another instance has committed since; true if it had.</summary>
		public bool Refresh()
		{
			lock (FileLock)
			{
				if (FileVersion(Config.DatabasePath) == _version)
					return false;
				Load(ReadFile(Config.DatabasePath) ?? EmptyFile());
				return true;
			}
		}

		public T Add<T>(T obj, bool update = false) where T : RealmObject
		{
			Add((RealmObject)obj, update);
			return obj;
		}

		public RealmObject Add(RealmObject obj, bool update = false)
		{
			if (obj == null)
				throw new ArgumentNullException(nameof(obj));
			if (obj.Realm == this && obj.IsValid)
				return obj;
			if (obj.IsManaged && obj.IsValid)
				throw new RealmException("The object is already managed by another realm.");

			var type = obj.GetType();
			var table = TableFor(type);
			var id = _nextId;
			var primaryKey = PrimaryKey(type);
			if (primaryKey != null)
			{
				var key = primaryKey.GetValue(obj);
				var existing = table.Objects.FirstOrDefault(o => Equals(primaryKey.GetValue(o), key));
				if (existing != null)
				{
					if (!update)
						throw new RealmDuplicatePrimaryKeyValueException($"A {type.Name} with primary key {key} already exists.");
					// The new object takes the old one's place, and its id, so links to it still lead there.
					table.Objects.Remove(existing);
					existing.MarkRemoved();
					id = existing.ObjectId;
				}
			}
			if (id == _nextId)
				_nextId++;

			obj.Attach(this, id);
			table.Objects.Add(obj);
			_objects[id] = obj;

			var helper = Helper(type);
			if (helper != null)
			{
				obj.Values = new Dictionary<string, object>();
				helper.CopyToRealm(obj, update, false);
			}
			else
			{
				foreach (var field in Fields(type))
					AddLinked(field.GetValue(obj), update);
			}
			return obj;
		}

		public IQueryable<T> All<T>() where T : RealmObject
		{
			// The query is a copy of the table taken at this call, so it does not follow later
			// adds or removes, unlike the live, auto-updating results of Realm .NET.
			return TableFor(typeof(T)).Objects.Cast<T>().ToList().AsQueryable();
		}

		/// <summary>The objects of a class by its name, for dynamic use.</summary>
		public IQueryable<dynamic> All(string className)
		{
			if (_rawTables.TryGetValue(className, out var raw))
				return raw.Records.Select(r => (object)new DynamicRecord(this, r)).ToList().AsQueryable();
			return TableFor(className).Objects.ToList().AsQueryable();
		}

		public T Find<T>(long? primaryKey) where T : RealmObject => Find<T>((object)primaryKey);

		public T Find<T>(string primaryKey) where T : RealmObject => Find<T>((object)primaryKey);

		T Find<T>(object key) where T : RealmObject
		{
			var property = PrimaryKey(typeof(T)) ?? throw new RealmException($"{typeof(T).Name} has no primary key.");
			return All<T>().AsEnumerable().FirstOrDefault(o => KeyEquals(property.GetValue(o), key));
		}

		public void Remove(RealmObject obj)
		{
			if (obj.Realm != this)
				throw new RealmException("The object is not managed by this realm.");
			TableFor(obj.GetType()).Objects.Remove(obj);
			_objects.Remove(obj.ObjectId);
			obj.MarkRemoved();
		}

		public void RemoveRange<T>(IQueryable<T> range) where T : RealmObject
		{
			foreach (var obj in range.ToList())
				Remove(obj);
		}

		public void RemoveAll<T>() where T : RealmObject => RemoveAll(typeof(T).Name);

		public void RemoveAll(string className)
		{
			if (_rawTables.TryGetValue(className, out var raw))
			{
				raw.Records.Clear();
				return;
			}
			foreach (var obj in TableFor(className).Objects.ToList())
				Remove(obj);
		}

		public void RemoveAll()
		{
			foreach (var raw in _rawTables.Values)
				raw.Records.Clear();
			foreach (var table in _tables.Values.ToList())
				RemoveAll(table.Type.Name);
		}

		public T ResolveReference<T>(ThreadSafeReference.Object<T> reference) where T : RealmObject
		{
			Refresh();
			return _objects.TryGetValue(reference.ObjectId, out var obj) ? (T)obj : null;
		}

		public void Dispose()
		{
			// Closing only sets IsClosed, which nothing in this stub checks, so the instance still
			// reads and writes afterwards; Realm .NET throws when a closed realm is used.
			IsClosed = true;
		}

		internal void EndWrite(bool commit)
		{
			_writeDepth--;
			if (commit)
			{
				lock (FileLock)
					WriteFile();
			}
			else if (_writeDepth == 0)
			{
				lock (FileLock)
					Load(_committed);
			}
		}

		Table TableFor(Type type)
		{
			if (!_tables.TryGetValue(type.Name, out var table))
				_tables[type.Name] = table = new Table(type);
			return table;
		}

		Table TableFor(string className)
		{
			if (_tables.TryGetValue(className, out var table))
				return table;
			var type = FindClass(className) ?? throw new ArgumentException($"The class {className} is not in this realm's schema.");
			return TableFor(type);
		}

		void AddLinked(object value, bool update)
		{
			if (value is RealmObject linked)
			{
				if (linked.Realm != this || !linked.IsValid)
					Add(linked, update);
			}
			else if (value is IEnumerable items && !(value is string))
			{
				foreach (var item in items.OfType<RealmObject>().ToList())
					AddLinked(item, update);
			}
		}

		void Load(JObject file)
		{
			_nextId = Math.Max(_nextId, (long)file["NextId"]);
			_tables.Clear();
			_rawTables.Clear();
			var objects = new Dictionary<long, RealmObject>();
			var records = new List<KeyValuePair<RealmObject, JObject>>();
			foreach (var property in ((JObject)file["Tables"]).Properties())
			{
				var typeName = (string)property.Value["Type"];
				var type = _readAsDynamic ? null : Type.GetType(typeName, false) ?? FindClass(property.Name);
				var rows = ((JArray)property.Value["Objects"]).Cast<JObject>().Select(r => (JObject)r.DeepClone()).ToList();
				if (type == null)
				{
					_rawTables[property.Name] = new RawTable(typeName, rows);
					continue;
				}
				var table = TableFor(type);
				foreach (var row in rows)
				{
					var id = (long)row["$id"];
					// Objects already read keep their identity and take the stored values again.
					if (!_objects.TryGetValue(id, out var obj) || obj.GetType() != type)
						obj = Helper(type)?.CreateInstance() ?? (RealmObject)Activator.CreateInstance(type, true);
					obj.Attach(this, id);
					table.Objects.Add(obj);
					objects[id] = obj;
					records.Add(new KeyValuePair<RealmObject, JObject>(obj, row));
				}
			}
			foreach (var gone in _objects.Values.Where(o => !objects.ContainsKey(o.ObjectId) || objects[o.ObjectId] != o))
				gone.MarkRemoved();
			_objects = objects;

			foreach (var record in records)
			{
				var obj = record.Key;
				if (Helper(obj.GetType()) != null)
				{
					obj.Values = record.Value.Properties().Where(p => p.Name != "$id")
						.ToDictionary(p => p.Name, p => (object)p.Value);
					continue;
				}
				foreach (var field in Fields(obj.GetType()))
				{
					if (record.Value.TryGetValue(PropertyName(field), out var token))
						field.SetValue(obj, FromToken(token, field.FieldType));
				}
			}
			_committed = file;
			_version = FileVersion(Config.DatabasePath);
		}

		void WriteFile()
		{
			foreach (var obj in _objects.Values.ToList())
			{
				if (Helper(obj.GetType()) == null)
				{
					foreach (var field in Fields(obj.GetType()))
						AddLinked(field.GetValue(obj), false);
				}
			}

			var tables = new JObject();
			foreach (var table in _tables.Values)
			{
				tables[table.Type.Name] = new JObject
				{
					["Type"] = $"{table.Type.FullName}, {table.Type.Assembly.GetName().Name}",
					["Objects"] = new JArray(table.Objects.Select(ToRecord))
				};
			}
			foreach (var raw in _rawTables)
				tables[raw.Key] = new JObject { ["Type"] = raw.Value.TypeName, ["Objects"] = new JArray(raw.Value.Records) };

			var file = new JObject
			{
				["SchemaVersion"] = Config.SchemaVersion,
				["NextId"] = _nextId,
				["Tables"] = tables
			};
			var path = Config.DatabasePath;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllText(path + ".tmp", file.ToString(Formatting.Indented));
			if (File.Exists(path))
				File.Delete(path);
			File.Move(path + ".tmp", path);

			_committed = (JObject)file.DeepClone();
			_version = FileVersions[path] = FileVersion(path) + 1;
		}

		JObject ToRecord(RealmObject obj)
		{
			var record = new JObject { ["$id"] = obj.ObjectId };
			if (obj.Values != null && Helper(obj.GetType()) != null)
			{
				foreach (var value in obj.Values)
					record[value.Key] = ToToken(value.Value);
			}
			else
			{
				foreach (var field in Fields(obj.GetType()))
					record[PropertyName(field)] = ToToken(field.GetValue(obj));
			}
			return record;
		}

		internal JToken ToToken(object value)
		{
			switch (value)
			{
				case null:
					return JValue.CreateNull();
				case JToken token:
					return token.DeepClone();
				case RealmObject linked:
					return linked.Realm == this && _objects.ContainsKey(linked.ObjectId)
						? new JObject { ["$link"] = linked.ObjectId }
						: (JToken)JValue.CreateNull();
				case DynamicRecord record:
					return new JObject { ["$link"] = record.Record["$id"] };
				case string text:
					return new JValue(text);
				case IEnumerable items:
					return new JArray(items.Cast<object>().Select(ToToken));
				default:
					return JToken.FromObject(value);
			}
		}

		internal object FromToken(JToken token, Type type)
		{
			if (token == null || token.Type == JTokenType.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(RealmObject).IsAssignableFrom(type))
				return _objects.TryGetValue((long)token["$link"], out var linked) ? linked : null;

			var itemType = ListItemType(type);
			if (itemType != null)
			{
				var realmList = typeof(RealmList<>).MakeGenericType(itemType);
				var list = type.IsAssignableFrom(realmList)
					? (IList)Activator.CreateInstance(realmList, BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { this }, null)
					: (IList)Activator.CreateInstance(type);
				foreach (var item in token)
					list.Add(FromToken(item, itemType));
				return list;
			}
			return token.ToObject(type);
		}

		/// <summary>A stored value as a migration reads it: links and lists followed, plain values as read.</summary>
		internal object FromDynamicToken(JToken token)
		{
			switch (token)
			{
				case JObject link when link["$link"] != null:
					var id = (long)link["$link"];
					if (_objects.TryGetValue(id, out var obj))
						return obj;
					var record = _rawTables.Values.SelectMany(t => t.Records).FirstOrDefault(r => (long)r["$id"] == id);
					return record == null ? null : new DynamicRecord(this, record);
				case JArray items:
					return items.Select(FromDynamicToken).ToList();
				case JValue value:
					return value.Value;
				default:
					return token;
			}
		}

		static Type ListItemType(Type type)
		{
			if (!type.IsGenericType)
				return null;
			var definition = type.GetGenericTypeDefinition();
			return definition == typeof(IList<>) || definition == typeof(List<>) || definition == typeof(RealmList<>)
				|| definition == typeof(ICollection<>) || definition == typeof(IEnumerable<>)
				? type.GetGenericArguments()[0]
				: null;
		}

		static bool KeyEquals(object stored, object key)
		{
			if (stored == null || key == null)
				return stored == key;
			return stored is string || key is string ? Equals(stored, key) : Convert.ToInt64(stored) == Convert.ToInt64(key);
		}

		static IRealmObjectHelper Helper(Type type)
		{
			var woven = type.GetCustomAttribute<WovenAttribute>(false);
			return woven == null ? null : (IRealmObjectHelper)Activator.CreateInstance(woven.HelperType, true);
		}

		static PropertyInfo PrimaryKey(Type type)
		{
			return type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);
		}

		/// <summary>The backing fields of a plain class's stored auto-properties, [Ignored] ones left out.</summary>
		static FieldInfo[] Fields(Type type)
		{
			lock (StoredFields)
			{
				if (StoredFields.TryGetValue(type, out var fields))
					return fields;
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(RealmObject); t = t.BaseType)
				{
					foreach (var field in t.GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					{
						var match = BackingField.Match(field.Name);
						var property = match.Success
							? t.GetProperty(match.Groups[1].Value, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
							: null;
						if (property != null && property.GetCustomAttribute<IgnoredAttribute>() == null)
							list.Add(field);
					}
				}
				return StoredFields[type] = list.ToArray();
			}
		}

		static string PropertyName(FieldInfo field) => BackingField.Match(field.Name).Groups[1].Value;

		/// <summary>A RealmObject class of that name: one given to RealmSchema, else any loaded one.</summary>
		static Type FindClass(string className)
		{
			lock (RealmSchema.DefaultTypes)
			{
				var type = RealmSchema.DefaultTypes.FirstOrDefault(t => t.Name == className);
				if (type != null)
					return type;
			}
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types.Where(t => t != null).ToArray();
				}
				var type = types.FirstOrDefault(t => t.Name == className && typeof(RealmObject).IsAssignableFrom(t) && !t.IsAbstract);
				if (type != null)
					return type;
			}
			return null;
		}

		static JObject ReadFile(string path)
		{
			if (!File.Exists(path))
				return null;
			using (var reader = new JsonTextReader(new StreamReader(path)) { DateParseHandling = DateParseHandling.None })
				return JObject.Load(reader);
		}

		static JObject EmptyFile() => new JObject { ["SchemaVersion"] = 0, ["NextId"] = 1, ["Tables"] = new JObject() };

		static int FileVersion(string path) => FileVersions.TryGetValue(path, out var version) ? version : 0;

		class Table
		{
			public Table(Type type)
			{
				Type = type;
			}

			public Type Type { get; }

			public List<RealmObject> Objects { get; } = new List<RealmObject>();
		}

		class RawTable
		{
			public RawTable(string typeName, List<JObject> records)
			{
				TypeName = typeName;
				Records = records;
			}

			public string TypeName { get; }

			public List<JObject> Records { get; }
		}

		/// <summary>A stored object read by class name, with no class of this program behind it.</summary>
		internal class DynamicRecord : DynamicObject
		{
			readonly Realm _realm;

			public DynamicRecord(Realm realm, JObject record)
			{
				_realm = realm;
				Record = record;
			}

			public JObject Record { get; }

			public override bool TryGetMember(GetMemberBinder binder, out object result)
			{
				result = null;
				if (!Record.TryGetValue(binder.Name, out var token))
					return false;
				result = _realm.FromDynamicToken(token);
				return true;
			}

			public override bool TrySetMember(SetMemberBinder binder, object value)
			{
				if (value is RealmObject linked && linked.Realm != _realm)
					_realm.Add(linked);
				Record[binder.Name] = _realm.ToToken(value);
				return true;
			}
		}
	}
}
