/*
 * Holds a Realm data service and a Couchbase data service together, each passed to the constructor
 * and exposed unchanged through a read-only property.
 */
using Elnobex.Mobile.Core.Data.Couchbase;
using Elnobex.Mobile.Data.Realm;

namespace Elnobex.Mobile.Core.DataService
{
    public class DataServiceProxy : IDataServiceProxy
    {
        public IDataService RealmDataService { get; }
        public ICouchbaseDataService CouchbaseDataService { get; }

        public DataServiceProxy(IDataService realmDataService, ICouchbaseDataService couchbaseDataService)
        {
            RealmDataService = realmDataService;
            CouchbaseDataService = couchbaseDataService;
        }
    }
}
