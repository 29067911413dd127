/*
 * Declares the storage operations used by the app and the state classes, with Realm types in the
 * signatures. Lookups and queries return RealmObject subclasses or IQueryable results, while
 * saves, deletes and resets change the stored data. Init must be called before any other member.
 * GetDataService returns an instance for the calling thread, and the thread-safe reference pair
 * carries single objects between those instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Realms;

namespace Elnobex.Mobile.Data.Realm
{
    public interface IDataService
    {
        void Init(RealmConfiguration realmConfiguration = null, ulong schemaVersion = 0,
            RealmConfiguration.MigrationCallbackDelegate migrationCallback = null, string databaseName = null);

        void DeleteRealm();
        IDataService GetDataService();

        void Reset();
        T GetById<T>(int id) where T : RealmObject, new();
        T GetById<T>(string id) where T : RealmObject, new();
        IQueryable<T> GetAll<T>() where T : RealmObject, new();
        IQueryable<RealmObject> GetAll(Type type);
        void Save<T>(T target) where T : RealmObject;
        void Save(Action action);
        void Save(RealmObject target);
        Task SaveAsync<T>(T target) where T : RealmObject;
        Task SaveAsync(Action action);
        Task SaveAsync(RealmObject target);
        void SaveAll<T>(IList<T> target) where T : RealmObject;
        void DeleteAll<T>() where T : RealmObject;
        void DeleteAll(Type type);
        void Delete<T>(T target) where T : RealmObject;
        IQueryable<T> GetTableQuery<T>(Expression<Func<T, bool>> expression) where T : RealmObject, new();
        void DeleteRange<T>(IQueryable<T> targets) where T : RealmObject;
        ThreadSafeReference.Object<T> CreateThreadSafeObject<T>(T target) where T : RealmObject;
        T ResolveThreadSafeObject<T>(ThreadSafeReference.Object<T> threadSafeReference) where T : RealmObject;
        bool Refresh();
    }
}
