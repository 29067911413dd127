/*
 * End-to-end tests of systems, admin tools, logs, language, the vehicle unit and data migration,
 * each driving the app through SmartFlowPhone.Run. Lines joins several line arrays into one
 * script, and AdminMenu opens the admin menu with a PIN from the app's own generator. Results are
 * checked in the screens with chained After calls, in files under AppData, or in the calls the
 * stub recorded at /tmc-received. ExampleFile finds a sample database by walking up from the test
 * output folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Elnobex.Mobile.CommonPages.ViewModels;
using Elnobex.Tests.SmartFlowStart;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowSupport
{
    /// <summary>
    /// SmartFlow's systems, admin tools, device logs, language and data migration, run from its
    /// MainActivity on the phone against stubs/Servers.
    /// </summary>
    public class SmartFlowSupportTests : SmartFlowPhone
    {
        /// <summary>
        /// Joins the parts in order into one script.
        /// </summary>
        private static string[] Lines(params string[][] parts) => parts.SelectMany(p => p).ToArray();

        /// <summary>
        /// A property, so every read runs the generator again. Skip(2) leaves only the PIN line and
        /// the Logon tap.
        /// </summary>
        private static string[] AdminMenu => new[] { "tap Menu", "tap Admin menu", "type Enter pin " + new PinValidationViewModel.MdtPinGenerator().GeneratePin(), "tap Logon" };

        [Fact]
        public void Systems_AreTestedAddedEditedSelectedAndDeleted()
        {
            // The script tests the active system and fails to delete it. It then adds a second
            // system by code, renames it and selects it. It deletes the first system, no longer
            // active, and logs on with the second system's driver.
            var screens = Run(Lines(Provision("TRIAL24"), new[]
            {
                "tap Menu", "tap Systems", "tap Demo Haulage", "tap Test", "tap OK", "tap Demo Haulage", "tap Delete", "tap OK",
                "tap Add", "type Provisioning code NORTH24", "tap Continue", "tap No",
                "tap North Depot", "tap Edit", "type Enter system name North Yard", "tap Done", "tap No",
                "tap North Yard", "tap Select",
                "tap Menu", "tap Systems", "tap Demo Haulage", "tap Delete", "tap Yes", "back",
                "type Driver id 6060", "tap Logon"
            }));

            // The texts must appear in this order, and the confirmation prompt for the deletion
            // marks where the later checks begin.
            var deleted = After(After(After(After(After(screens, "Test succeeded"), "Cannot delete the active system"), "- North Yard"), "=== SmartFlow ==="), "Are you sure?");
            // The systems list shown after the deletion must no longer name Demo Haulage.
            Assert.DoesNotContain("- Demo Haulage", After(deleted, "=== Systems ==="));
            After(deleted, "=== On shift menu ===");
        }

        [Fact]
        public void Systems_ASharedCodeProvisionsAnotherPhone()
        {
            var screens = Run(Lines(Provision("TRIAL24"), new[] { "tap Menu", "tap Systems", "tap Demo Haulage", "tap Share", "tap Generate code" }));
            // The code is the line after the prompt, and Trim also drops a trailing carriage
            // return. Deleting AppData makes the next run a new install, provisioned with that
            // code.
            var code = After(screens, "Your provisioning code").Split('\n')[1].Trim();
            Directory.Delete(AppData, true);

            screens = Run(Lines(Provision(code), new[] { "tap Menu", "tap Systems" }));

            After(After(screens, "Enter driver id"), "- Demo Haulage");
        }

        [Fact]
        public void Provisioning_AQrCodeThatIsNoVCardIsRefusedAndAVCardAddsTheSystem()
        {
            // "\\n" puts a backslash and an n into the text, not a line break, so the whole vCard
            // stays on the one script line that Run writes.
            var vCard = $"BEGIN:VCARD\\nN:Yard Office\\nURL:{ServersUrl}/tmc/north/v1/\\nWF:trial\\nEND:VCARD";

            // The web link is refused and OK dismisses the message. The vCard then adds the
            // system, so driver 6060 can log on.
            var screens = Run("tap QR code", "qr https://example.com/yard", "wait 1", "tap OK", "tap QR code", "qr " + vCard,
                "type Driver id 6060", "tap Logon");

            After(After(screens, "Unrecognised barcode"), "=== On shift menu ===");
        }

        [Fact]
        public void Back_ClosesTheOpenMenuAndNotTheApp()
        {
            var screens = Run(Lines(Provision("TRIAL24"), new[] { "tap Menu", "back", "tap Menu", "tap App info" }));

            Assert.DoesNotContain("app closed", screens);
            // The menu items must show on one line, and App info must open afterwards.
            After(After(screens, "(Systems) (Admin menu) (App info)"), "=== App info ===");
        }

        [Fact]
        public void Admin_AWrongPinIsRefusedAndTheToolsCopyLogsAndSimulateTheTacho()
        {
            // A wrong admin PIN is refused first. The admin menu is then opened twice: once to
            // copy logs with a description, and once to simulate a tacho card.
            var screens = Run(Lines(Provision("TRIAL24"),
                new[] { "tap Menu", "tap Admin menu", "type Enter pin 0000", "tap Logon", "tap OK", "back" },
                AdminMenu, new[] { "tap Copy log files", "type Enter problem description the scanner stopped", "tap Copy", "tap OK" },
                AdminMenu, new[] { "tap Simulate digi tacho", "type Slot 1 DB12345678901234", "tap Done" }));

            After(After(After(After(screens, "Login error"), "Zip file created"), "=== Simulate digi tacho ==="), "Enter driver id");
            // Exactly one zipped log must be in the external media folder.
            Assert.Single(Directory.GetFiles(Path.Combine(AppData, "external", "media"), "Logs-*.zip"));
        }

        [Fact]
        public async Task Admin_QueuedMessagesThatCannotBeSentAreDeletedOrCleared()
        {
            // The first run logs on with the servers up; the second runs with them stopped, so its
            // calls stay queued.
            Run(Lines(Provision("NORTH24"), new[] { "type Driver id 6060", "tap Logon" }));
            await StopServers();

            // The queued start-calendar message is removed from the queue screen. After logging
            // off, clearing messages asks for the admin PIN, which the last two AdminMenu lines
            // give.
            var screens = Run(Lines(
                new[] { "tap Journey execution", "tap Cant scan", "type PinEntry " + new PinValidationViewModel.MdtPinGenerator().GeneratePin() },
                AdminMenu, new[] { "tap Manage queue", "tap startCalendarEntry", "tap Yes", "back" },
                new[] { "tap Menu", "tap Logoff", "tap Yes", "wait 1", "tap Admin clear messages" }, AdminMenu.Skip(2).ToArray()));

            var deleted = After(After(screens, "/driver/N2001/startCalendarEntry"), "Remove this message from the queue?");
            // Between the removal prompt and the journey logon screen, the start-calendar message
            // must not be listed again.
            Assert.DoesNotContain("startCalendarEntry", deleted.Substring(0, deleted.IndexOf("=== Journey logon ===", StringComparison.Ordinal)));
            // The calendar-entries message and an upload error must then show, before the app
            // returns to the driver id prompt.
            After(After(After(deleted, "/driver/N2001/calendarEntries"), "Upload error"), "Enter driver id");
        }

        [Fact]
        public void SendLogs_AShortDescriptionIsRefusedAndTheZippedLogReachesTheTmc()
        {
            // "scanner broken" is refused as an invalid description, and the longer description is
            // sent.
            var screens = Run(Lines(Provision("NORTH24"), new[]
            {
                "type Driver id 6060", "tap Logon", "tap Menu", "tap Send logs",
                "type Enter problem description scanner broken", "tap Send", "tap OK",
                "type Enter problem description the scanner does not read", "tap Send", "tap OK"
            }));

            After(After(screens, "Invalid description"), "The device logs have been sent.");
            // The device id the app stored must appear in the upload's subject, along with the
            // system name.
            var deviceId = File.ReadAllText(Path.Combine(AppData, "files", "DeviceId.txt")).Trim();
            // Single fails the test unless exactly one recorded call ends in /uploadLog.
            var upload = JArray.Parse(Servers.GetStringAsync("/tmc-received").Result).Single(r => ((string)r["path"]).EndsWith("/uploadLog"));
            Assert.Equal("north", (string)upload["system"]);
            var log = upload["body"];
            Assert.Contains(deviceId, (string)log["subject"]);
            Assert.Contains("North Depot", (string)log["subject"]);
            Assert.Equal("Log.txt", (string)log["files"][0]["name"]);
        }

        [Fact]
        public void Language_TheFlagOpensTheLanguagesAndAChoiceStartsTheLogonAgain()
        {
            var screens = Run(Lines(Provision("TRIAL24"), new[] { "tap 🇬🇧", "tap English" }));

            After(After(screens, "=== Language ==="), "English (UK)");
            // The last screen title shown must be the start screen, so the choice restarted the
            // logon.
            After(screens.Substring(screens.LastIndexOf("=== ", StringComparison.Ordinal)), "=== SmartFlow ===");
        }

        [Fact]
        public void VehiclePlatform_TheIndicatorFollowsTheVehicleUnitAndQuickLaunchBringsTheAppBack()
        {
            Device = "Calvarex VT3";
            Run(Lines(Provision("TRIAL24"), new[] { "type Driver id 4711", "tap Logon" }));

            // The second run on the same AppData resumes on shift. The indicator image must change
            // when the vehicle is switched off. Going home sets the quick-launch button, and
            // quick-launching clears it.
            var screens = Run("show", "vehicle off", "home", "quicklaunch");

            var connected = After(After(screens, "=== On shift menu ==="), "[ic_vehicleplatform_connected.png]");
            After(After(After(connected, "[ic_vehicleplatform_disconnected.png]"), "quick-launch button set"), "quick-launch button cleared");
        }

        [Fact]
        public void Migration_AnOlderRealmDatabaseMovesIntoCouchbaseOnTheFirstStart()
        {
            var files = Path.Combine(AppData, "files");
            Directory.CreateDirectory(files);
            // The sample's server address is replaced with this test's stub URL, so the migrated
            // system points at the running stub.
            File.WriteAllText(Path.Combine(files, "default.realm"), File.ReadAllText(ExampleFile("default.realm")).Replace("http://127.0.0.1:5080", ServersUrl));

            // There is no provisioning step, so the system has to come from the migrated database.
            var screens = Run("type Driver id 4711", "tap Logon");

            Assert.DoesNotContain("=== System provisioning ===", screens);
            After(screens, "=== On shift menu ===");
            var realm = JObject.Parse(File.ReadAllText(Path.Combine(files, "SmartFlow.realm")));
            // The Realm file stays as SmartFlow.realm with an empty host system table. The system
            // itself moves into Couchbase documents keyed by type and the same id.
            Assert.Equal(34, (int)realm["SchemaVersion"]);
            Assert.Empty((JArray)realm["Tables"]["HostSystem"]["Objects"]);
            var documents = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(files, "Smartflow.couchbase.cblite2.json")))["Documents"];
            const string systemId = "8f3a5c1e-2b4d-4e6f-9a7b-1c2d3e4f5a6b";
            Assert.Equal("Demo Haulage", (string)documents["HostSystem::" + systemId]["Body"]["Name"]);
            Assert.Equal("Production", (string)documents["ServiceConnection::" + systemId]["Body"]["Name"]);
        }

        private static string ExampleFile(string name)
        {
            // Walks up from the test output folder to the first ancestor holding
            // Elnobex.SmartFlow.Droid/example/name.
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var file = Path.Combine(dir.FullName, "Elnobex.SmartFlow.Droid", "example", name);
                if (File.Exists(file))
                    return file;
            }
            // Reached only when no ancestor folder holds the file.
            throw new FileNotFoundException(name);
        }
    }
}
