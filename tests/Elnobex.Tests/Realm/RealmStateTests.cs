/*
 * Round-trips app state and plain objects through a Realm database file on disk, using the real
 * DataService, StateSaver and StateRestorer. Each test opens its own new database path, so tests
 * share no data. Open builds a DataService for a path, with an optional schema version and
 * migration. Reopening the same path with a fresh DataService shows what was written to the file,
 * not what the first instance holds in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elnobex.Mobile.Data.Realm;
using Elnobex.Tests.Tracking;
using Realms;
using Xunit;

namespace Elnobex.Tests.Realm
{
    public class RealmStateTests
    {
        /// <summary>
        /// Stored as the app's state; Culture is a nested RealmString object, so the restore test
        /// also checks that a linked object comes back.
        /// </summary>
        public class TestState : RealmObject
        {
            public string CurrentWorkflowJson { get; set; }
            public int StatusId { get; set; }
            public RealmString Culture { get; set; }
        }

        /// <summary>
        /// Code is the primary key, which lets a second Save with an existing Code replace the
        /// stored object instead of adding another.
        /// </summary>
        public class Site : RealmObject
        {
            [PrimaryKey]
            public string Code { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Minimal IPersistableApp that reports TestState as its state type, returns whatever State
        /// holds and keeps the object it is given on restore. DefaultPageSet turns true only if
        /// SetDefaultPage is called, and the restore test asserts that this does not happen.
        /// </summary>
        class TestApp : IPersistableApp
        {
            public TestState State;
            public bool DefaultPageSet;

            public void SetDefaultPage() => DefaultPageSet = true;
            public Type GetStateType() => typeof(TestState);
            public RealmObject GetState() => State;

            public bool RestoreState(RealmObject state)
            {
                State = (TestState)state;
                return true;
            }
        }

        /// <summary>
        /// A new GUID makes a fresh file name under the temp folder on every call, so no test sees
        /// another test's database.
        /// </summary>
        static string NewDatabasePath() => Path.Combine(Path.GetTempPath(), "elnobex-realm-" + Guid.NewGuid() + ".realm");

        /// <summary>
        /// schemaVersion, migration and path go straight to Init; the first Init argument is passed
        /// as null.
        /// </summary>
        static DataService Open(string path, ulong schemaVersion = 0, RealmConfiguration.MigrationCallbackDelegate migration = null)
        {
            var dataService = new DataService(new TestLogger());
            dataService.Init(null, schemaVersion, migration, path);
            return dataService;
        }

        [Fact]
        public void SavedStateIsRestoredAfterReopening()
        {
            var path = NewDatabasePath();
            var app = new TestApp { State = new TestState { StatusId = 2 } };
            // The first save stores StatusId 2, and the second replaces it with the full state;
            // Assert.Single below checks that one TestState remains rather than two.
            var saver = new StateSaver(app, Open(path), new TestLogger());
            saver.SaveState();
            app.State = new TestState { CurrentWorkflowJson = "{\"step\":3}", StatusId = 5, Culture = new RealmString { Value = "en-GB" } };
            saver.SaveState();

            var restoredApp = new TestApp();
            // A new DataService on the same path, so the restore reads from the file.
            var reopened = Open(path);
            new StateRestorer(restoredApp, reopened, new TestLogger()).RestoreState();

            // A successful restore must not fall back to the default page.
            Assert.False(restoredApp.DefaultPageSet);
            Assert.Equal("{\"step\":3}", restoredApp.State.CurrentWorkflowJson);
            Assert.Equal(5, restoredApp.State.StatusId);
            Assert.Equal("en-GB", restoredApp.State.Culture.Value);
            Assert.Single(reopened.GetAll<TestState>());
        }

        [Fact]
        public void HigherSchemaVersionRunsTheMigrationOnceWithTheOldVersion()
        {
            var path = NewDatabasePath();
            // Writes one TestState with StatusId 1 at schema version 3.
            Open(path, 3).Save(new TestState { StatusId = 1 });
            var oldVersions = new List<ulong>();
            RealmConfiguration.MigrationCallbackDelegate migrate = (migration, oldSchemaVersion) =>
            {
                oldVersions.Add(oldSchemaVersion);
                // The migration reads objects by class name, so their properties are reached
                // dynamically. The old StatusId is cast to int before adding 10, giving 1 + 10 =
                // 11.
                foreach (var state in migration.NewRealm.All(nameof(TestState)))
                    state.StatusId = (int)migration.OldRealm.All(nameof(TestState)).First().StatusId + 10;
            };

            // The first open at version 4 runs the migration. The second open finds the file
            // already at version 4, so oldVersions must hold the single value 3.
            Open(path, 4, migrate);
            var reopened = Open(path, 4, migrate);

            Assert.Equal(new ulong[] { 3 }, oldVersions);
            Assert.Equal(11, reopened.GetAll<TestState>().Single().StatusId);
        }

        [Fact]
        public void SavingAnObjectWithAStoredPrimaryKeyReplacesIt()
        {
            var dataService = Open(NewDatabasePath());
            dataService.Save(new Site { Code = "S1", Name = "Depot" });
            dataService.Save(new Site { Code = "S2", Name = "Store" });

            // Same Code "S1" as the first Site: the stored Depot is replaced, so two Sites remain.
            dataService.Save(new Site { Code = "S1", Name = "North depot" });

            // Names are sorted so the check does not depend on the order GetAll returns.
            Assert.Equal(new[] { "North depot", "Store" }, dataService.GetAll<Site>().Select(s => s.Name).OrderBy(n => n));
            Assert.Equal("North depot", dataService.GetById<Site>("S1").Name);
        }
    }
}
