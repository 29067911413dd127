/*
 * Wraps one Realm database instance behind IDataService. Init builds or accepts a
 * RealmConfiguration, opens the Realm, and records the thread that opened it. Every other member
 * then reads or writes through that Realm field. Writes run inside Realm write transactions,
 * through Realm.Write, an explicit BeginWrite/Commit pair, or WriteAsync. A Realm instance is
 * bound to the thread that opened it, so GetDataService gives callers on other threads a fresh
 * DataService opened with the same configuration. The thread-safe reference pair moves single
 * objects between such instances. Most data methods log a debug line with the type name before
 * acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Elnobex.Mobile.Logging;
using Realms;

namespace Elnobex.Mobile.Data.Realm
{
    public class DataService : IDataService
    {
        /// <summary>
        /// Null until Init runs, and every data method dereferences it, so Init must come first.
        /// </summary>
        internal Realms.Realm Realm;
        private RealmConfiguration _realmConfiguration;
        /// <summary>
        /// Managed thread id taken during Init, which GetDataService compares against.
        /// </summary>
        private int _dataServiceThreadId;
        private readonly ILogger _logger;

        public DataService(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Uses a given configuration as it is, or builds one from databaseName, using the default
        /// file when the name is null or empty. A schemaVersion above zero is set on whichever
        /// configuration is used. migrationCallback and databaseName apply only when no
        /// configuration is passed.
        /// </summary>
        public void Init(RealmConfiguration realmConfiguration = null,
            ulong schemaVersion = 0,
            RealmConfiguration.MigrationCallbackDelegate migrationCallback = null,
            string databaseName = null)
        {
            // The guard is per instance: a second Init on the same object throws, while each
            // object created by GetDataService runs Init once.
            if (_realmConfiguration != null)
                throw new NotSupportedException("Init can only be called once");

            if (realmConfiguration == null)
            {
                _realmConfiguration = !string.IsNullOrEmpty(databaseName)
                    ? new RealmConfiguration(databaseName)
                    : new RealmConfiguration();
                // With no schema version given (0), a schema mismatch deletes the stored data
                // instead of migrating. Any positive version keeps the data and relies on
                // migration.
                _realmConfiguration.ShouldDeleteIfMigrationNeeded = schemaVersion == 0;
                // Placeholder: supply the real 64-byte encryption key.
                _realmConfiguration.EncryptionKey = new byte[64];

                if (migrationCallback != null)
                {
                    // The wrapper forwards only when the requested version is newer than the
                    // stored one. For example, schemaVersion 3 with stored version 2 calls the
                    // callback, while stored version 3 or 4 does not.
                    _realmConfiguration.MigrationCallback = (migration, oldSchemaVersion) =>
                    {
                        if (schemaVersion > oldSchemaVersion)
                            migrationCallback?.Invoke(migration, oldSchemaVersion);
                    };
                }
            }
            else
                _realmConfiguration = realmConfiguration;

            if (schemaVersion > 0) _realmConfiguration.SchemaVersion = schemaVersion;
            // The Realm is opened after SchemaVersion is set so the instance uses it, and the
            // opening thread is recorded right afterwards.
            Realm = Realms.Realm.GetInstance(_realmConfiguration);
            _dataServiceThreadId = Environment.CurrentManagedThreadId;
        }

        /// <summary>
        /// On the thread that ran Init, this returns this instance. Any other thread gets a new
        /// DataService initialised with the stored configuration, which already carries the schema
        /// version and migration wrapper. Each call from another thread creates another instance.
        /// </summary>
        public IDataService GetDataService()
        {
            if (_dataServiceThreadId == Environment.CurrentManagedThreadId)
                return this;

            var dataService = new DataService(_logger);
            dataService.Init(_realmConfiguration);
            return dataService;
        }

        /// <summary>
        /// Removes every object of every class in one transaction, keeping the file and schema,
        /// then forces a garbage collection.
        /// </summary>
        public void Reset()
        {
            _logger.LogMessage(LogLevel.Debug,nameof(Reset) + $"()");
            
            using (var trans = Realm.BeginWrite())
            {
                Realm.RemoveAll();
                trans.Commit();
            }
            GC.Collect();
        }

        /// <summary>
        /// Closes this instance and deletes its database file. Afterwards the field still holds the
        /// closed instance and the configuration stays set, so Init cannot reopen this object.
        /// </summary>
        public void DeleteRealm()
        {
            _logger.LogMessage(LogLevel.Debug,nameof(DeleteRealm) + $"()");
            
            Realm.Dispose();
            Realms.Realm.DeleteRealm(Realm.Config);
        }

        /// <summary>
        /// Looks up an object by its primary key value; Find yields null when no object has that
        /// key.
        /// </summary>
        public T GetById<T>(int id) where T : RealmObject, new()
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(GetById) + $"<T>(int id) T={type.Name}, id={id}");
            
            return Realm.Find<T>(id);
        }

        /// <summary>
        /// String-keyed variant of the primary key lookup above.
        /// </summary>
        public T GetById<T>(string id) where T : RealmObject, new()
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(GetById) + "<T>(string id)" + $" T={type.Name}, id={id}");
            
            return Realm.Find<T>(id);
        }

        /// <summary>
        /// Returns a live, lazily evaluated query over all objects of T, tied to this instance's
        /// thread.
        /// </summary>
        public IQueryable<T> GetAll<T>() where T : RealmObject, new()
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(GetAll) + $"<T>() T={type.Name}");
            
            return Realm.All<T>();
        }

        /// <summary>
        /// Matches the stored class by the CLR type's short Name, ignoring the namespace, so the
        /// schema class name must equal it.
        /// </summary>
        public IQueryable<RealmObject> GetAll(Type type)
        {
            _logger.LogMessage(LogLevel.Debug,nameof(GetAll) + $"(Type type) type={type.Name}");
            
            return (IQueryable<RealmObject>)Realm.All(type.Name);
        }

        /// <summary>
        /// Add with update true replaces an existing object that has the same primary key instead
        /// of throwing. Each call is its own transaction.
        /// </summary>
        public void Save<T>(T target) where T : RealmObject
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(Save) + $"<T>(T target) target={type.Name}");
            
            Realm.Write(() => { Realm.Add(target, true); });
        }

        public void Save(RealmObject target)
        {
            var type = target.GetType();
            _logger.LogMessage(LogLevel.Debug,nameof(Save) + $"(RealmObject target) target={type.Name}");
            
            Realm.Write(() => { Realm.Add(target, true); });
        }

        /// <summary>
        /// The action runs inside a write transaction on this Realm and must make its changes
        /// through it. If the action throws, Commit is skipped and disposing the transaction rolls
        /// everything back.
        /// </summary>
        public void Save(Action action)
        {
            _logger.LogMessage(LogLevel.Debug,nameof(Save) + $"(Action action)");
            
            using (var trans = Realm.BeginWrite())
            {
                action.Invoke();
                trans.Commit();
            }
        }

        /// <summary>
        /// WriteAsync hands the lambda a separate Realm instance, so the object is added through
        /// tempRealm rather than through the Realm field.
        /// </summary>
        public async Task SaveAsync<T>(T target) where T : RealmObject
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(Save) + $"<T>(T target) target={type.Name}");
            
            await Realm.WriteAsync(tempRealm => { tempRealm.Add(target, true); });
        }

        public async Task SaveAsync(RealmObject target)
        {
            var type = target.GetType();
            _logger.LogMessage(LogLevel.Debug,nameof(SaveAsync) + $"(RealmObject target) target={type.Name}");
            
            await Realm.WriteAsync(tempRealm => { tempRealm.Add(target, true); });
        }
        public async Task SaveAsync(Action action)
        {
            _logger.LogMessage(LogLevel.Debug,nameof(Save)+ $"(Action action)");

            Realm.Write(action);
            await Task.CompletedTask;
        }

        /// <summary>
        /// All items go in one transaction with update false. An item whose primary key already
        /// exists throws, so nothing is committed and the whole list is rolled back.
        /// </summary>
        public void SaveAll<T>(IList<T> target) where T : RealmObject
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(SaveAll) + $"<T>(IList<T> target) target={type.Name}");
            
            using (var trans = Realm.BeginWrite())
            {
                foreach (var x in target) Realm.Add(x, false);

                trans.Commit();
            }
        }

        public void DeleteAll<T>() where T : RealmObject
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(DeleteAll) + $"<T>() T={type.Name}");
            
            Realm.Write(() => { Realm.RemoveAll<T>(); });
        }

        /// <summary>
        /// Like GetAll(Type), this matches the class by its short type name.
        /// </summary>
        public void DeleteAll(Type type)
        {
            _logger.LogMessage(LogLevel.Debug,nameof(DeleteAll) + $"(Type type) type={type.Name}");
            
            Realm.Write(() => { Realm.RemoveAll(type.Name); });
        }

        /// <summary>
        /// target must be an object managed by this Realm instance.
        /// </summary>
        public void Delete<T>(T target) where T : RealmObject
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(Delete) + $"<T>(T target) target={type.Name}");
            
            Realm.Write(() => { Realm.Remove(target); });
        }

        /// <summary>
        /// Every object matching the query is removed in a single transaction.
        /// </summary>
        public void DeleteRange<T>(IQueryable<T> targets) where T : RealmObject
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(DeleteRange) + $"<T>(IQueryable<T> targets) targets={type.Name}");
            
            Realm.Write(() => { Realm.RemoveRange(targets); });
        }

        /// <summary>
        /// The filter goes to Realm's query provider, so it may use only operations that provider
        /// can translate. Evaluation is deferred until the result is enumerated.
        /// </summary>
        public IQueryable<T> GetTableQuery<T>(Expression<Func<T, bool>> expression) where T : RealmObject, new()
        {
            var type = typeof(T);
            _logger.LogMessage(LogLevel.Debug,nameof(GetTableQuery) + $"<T>(Expression<Func<T, bool>> expression) T={type.Name}");
            
            return Realm.All<T>().Where(expression);
        }

        /// <summary>
        /// Does not use the Realm field: the reference comes from the managed target itself. It is
        /// meant to be resolved on another thread through that thread's instance, such as one
        /// obtained from GetDataService.
        /// </summary>
        public ThreadSafeReference.Object<T> CreateThreadSafeObject<T>(T target) where T : RealmObject
        {
            return ThreadSafeReference.Create(target);
        }

        public T ResolveThreadSafeObject<T>(ThreadSafeReference.Object<T> threadSafeReference) where T : RealmObject
        {
            return Realm.ResolveReference(threadSafeReference);
        }

        /// <summary>
        /// Advances this instance to the latest committed version so that writes made through other
        /// instances become visible. Returns true when anything changed.
        /// </summary>
        public bool Refresh()
        {
            return Realm.Refresh();
        }
    }
}
