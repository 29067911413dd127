/*
 * Tests of the app's first start and logon. Each runs the app through SmartFlowPhone.Run and
 * checks the screens or the files left under AppData. A host system comes from a provisioning
 * code, from manual entry, or from a settings file placed before the first run. Restart runs the
 * app twice and relies on AppData persisting between runs within one test.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowStart
{
    /// <summary>
    /// SmartFlow's start, run from its MainActivity on the phone, against stubs/Servers.
    /// </summary>
    public class SmartFlowStartTests : SmartFlowPhone
    {
        private const string ProvisioningCode = "TRIAL24";
        /// <summary>
        /// The value that provisioning with ProvisioningCode must store as InstanceGuid.
        /// </summary>
        private const string OrganisationId = "6b1d3f2e-8c47-4a9e-b2d5-0f3e7a91c4d8";

        [Fact]
        public void FreshInstall_ShowsProvisioning_AndAProvisioningCodeCreatesTheHostSystem()
        {
            var screens = Run(Provision(ProvisioningCode));

            After(After(screens, "=== System provisioning ==="), "Enter driver id");
        }

        [Fact]
        public void Provisioning_AnUnknownCodeOrAnEmptyFieldIsRefused()
        {
            // An unknown code fails. OK dismisses the message, and a manual entry with empty
            // fields is then refused.
            var screens = Run("type Provisioning code NOPE", "tap Continue", "tap OK", "tap Manual system entry", "tap Done");

            After(After(screens, "Failed to get system details"), "A system name and URL are required.");
        }

        [Fact]
        public void ManualEntry_AUrlWithoutItsSchemeIsCompletedAndTheSystemIsAdded()
        {
            var screens = Run("tap Manual system entry", "type Enter system name Yard Office",
                "type Enter system url " + ServersUrl.Substring("http://".Length) + "/tmc/demo/v1", "type Enter workflow id trial", "tap Done");

            Assert.DoesNotContain("Test failed", screens);
            After(screens, "Enter driver id");
        }

        [Fact]
        public void SettingsFile_CreatesTheHostSystemOnFirstStart()
        {
            var media = Path.Combine(AppData, "external", "media");
            Directory.CreateDirectory(media);
            // The settings file is put in the external media folder before the app has ever
            // started.
            File.WriteAllText(Path.Combine(media, "smartflow-settings.json"), new JObject
            {
                ["System"] = new JObject
                {
                    ["Name"] = "Demo Haulage",
                    ["TmcUrl"] = ServersUrl + "/tmc/demo/v1/",
                    ["WorkflowId"] = "trial",
                    ["MupEnvironment"] = "Live"
                }
            }.ToString());

            // A run with no lines writes only "quit", so the app starts, shows its first screens
            // and stops.
            var screens = Run();

            Assert.DoesNotContain("=== System provisioning ===", screens);
            After(screens, "Enter driver id");
        }

        [Fact]
        public void Provisioning_DownloadsTheOrganisationsWorkflowAndConfig()
        {
            Run(Provision(ProvisioningCode));

            // Exactly one folder under files must hold config.json, and its folder name also names
            // its preferences file.
            var systemFolder = Directory.GetDirectories(Path.Combine(AppData, "files")).Single(d => File.Exists(Path.Combine(d, "config.json")));
            Assert.True(File.Exists(Path.Combine(systemFolder, "loginbydriveridflow.json")));
            var preferences = JObject.Parse(File.ReadAllText(Path.Combine(AppData, "shared_prefs", Path.GetFileName(systemFolder) + ".json")));
            Assert.Equal(OrganisationId, (string)preferences["InstanceGuid"]);
            Assert.Equal("DriverPin", (string)preferences["Workflow.Logon.Type"]);
        }

        [Fact]
        public void Logon_AWrongPinIsRefusedAndTheDriversPinGoesOnShift()
        {
            var screens = Run(Provision(ProvisioningCode).Concat(new[] { "type Driver id 0000", "tap Logon", "tap OK", "type Driver id 4711", "tap Logon" }).ToArray());

            After(After(screens, "Driver pin does not match (4023)"), "=== On shift menu ===");
        }

        [Fact]
        public void Restart_ComesBackWhereTheDriverWas()
        {
            Run(Provision(ProvisioningCode).Concat(new[] { "type Driver id 4711", "tap Logon" }).ToArray());

            // A second process on the same AppData must resume on the on-shift menu without
            // logging on again.
            var screens = Run();

            Assert.DoesNotContain("Enter driver id", screens);
            After(screens, "=== On shift menu ===");
        }
    }
}
