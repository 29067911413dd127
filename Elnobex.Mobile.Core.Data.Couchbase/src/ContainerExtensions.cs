/*
 * Registers the Couchbase document store and its replicator in the IoC container, each bound to
 * its interface as a singleton.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.IocContainer.IoC;

namespace Elnobex.Mobile.Core.Data.Couchbase
{
    [ExcludeFromCodeCoverage]
    public static class ContainerExtensions
    {
        public static void AddDefaultCouchbaseBindings(this IContainer container)
        {
            container.BindToSingleton<ICouchbaseDataService, CouchbaseDataService>();
            container.BindToSingleton<IReplicatorService, ReplicatorService>();
        }
    }
}
