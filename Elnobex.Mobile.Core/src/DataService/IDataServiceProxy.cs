/*
 * Gives access to two data stores side by side: a Realm-based IDataService and an
 * ICouchbaseDataService.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Data.Realm;

namespace Elnobex.Mobile.Core.DataService
{
    public interface IDataServiceProxy
    {
        IDataService RealmDataService { get; }
        ICouchbaseDataService CouchbaseDataService { get; }
    }
}
