/*
 * Checks that the Couchbase data service saves an entity, that a second service opened on the same
 * database directory reads it back and counts it, and that PurgeAll removes it. Each run uses a
 * new directory under the temp path named with a Guid, so no data from an earlier run can be
 * found.
 */
using System;
using System.IO;
using System.Linq;
using Couchbase.Lite;
using Elnobex.Mobile.BackgroundTasks.State;
using Elnobex.Mobile.Core.Data.Couchbase;
using Xunit;

namespace Elnobex.Tests.Couchbase
{
    public class CouchbaseDataServiceTests
    {
        [Fact]
        public void SavedEntityIsReadBackAfterReopeningAndPurgeAllRemovesIt()
        {
            var configuration = new DatabaseConfiguration { Directory = Path.Combine(Path.GetTempPath(), "elnobex-cbl-" + Guid.NewGuid()) };
            var dataService = new CouchbaseDataService();
            dataService.Init("Default.couchbase", configuration);
            var state = new BackgroundTaskProcessorState { Json = "{\"tasks\":[]}" };
            dataService.Save(state);
            // The first database is closed before the second service opens the same files.
            dataService.Database.Close();

            var reopened = new CouchbaseDataService();
            reopened.Init("Default.couchbase", configuration);
            var stored = reopened.Get<BackgroundTaskProcessorState>(state.Key);

            Assert.Equal("{\"tasks\":[]}", stored.Json);
            // The stored key must equal the key that KeyForId derives from the entity's Id.
            Assert.Equal(BackgroundTaskProcessorState.KeyForId(state.Id), stored.Key);
            Assert.Equal(1, reopened.Count<BackgroundTaskProcessorState>());

            reopened.PurgeAll<BackgroundTaskProcessorState>();

            // After the purge, GetAll returns nothing and a lookup by the old key returns null.
            Assert.Empty(reopened.GetAll<BackgroundTaskProcessorState>());
            Assert.Null(reopened.Get<BackgroundTaskProcessorState>(state.Key));
        }
    }
}
