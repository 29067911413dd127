using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.SmartFlowStart
{
    /// <summary>
    /// SmartFlow's start, run from its MainActivity on the phone (AndroidHost), against the TMC and
    /// the microservices of stubs/Servers on this machine. The phone's hosts file points the live
    /// environment at them; the host system's TMC URL names them itself. Each run of the app is a
    /// process of its own, as on the phone, since the app keeps its container and databases for
    /// the life of its process.
    /// </summary>
    public class SmartFlowStartTests : IAsyncLifetime
    {
        private const string ProvisioningCode = "TRIAL24";
        private const string OrganisationId = "6b1d3f2e-8c47-4a9e-b2d5-0f3e7a91c4d8";

        private readonly string _phone = Path.Combine(Path.GetTempPath(), "smartflow-tests-" + Guid.NewGuid().ToString("N"));
        private WebApplication _servers;
        private string _serversUrl;

        private string AppData => Path.Combine(_phone, "smartflow");

        private string Hosts => Path.Combine(_phone, "hosts");

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _serversUrl = $"http://127.0.0.1:{port}";

            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(_serversUrl);
            _servers = builder.Build();
            global::SmartFlowMicroServices.Map(_servers);
            global::SmartFlowTmc.Map(_servers);
            await _servers.StartAsync();

            Directory.CreateDirectory(_phone);
            File.WriteAllText(Hosts, $"https://live.fleet-platform.example {_serversUrl}\n");
        }

        public async Task DisposeAsync()
        {
            await _servers.StopAsync();
            try { Directory.Delete(_phone, true); } catch (IOException) { }
        }

        /// <summary>
        /// Starts the app, types these lines and quits; answers everything the phone showed.
        /// </summary>
        private string Run(params string[] lines)
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = _phone
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"));
            start.ArgumentList.Add("smartflow");
            start.Environment["ANDROIDHOST_APPDATA"] = AppData;
            start.Environment["ANDROIDHOST_HOSTS"] = Hosts;

            using var phone = Process.Start(start);
            var output = phone.StandardOutput.ReadToEndAsync();
            var errors = phone.StandardError.ReadToEndAsync();
            foreach (var line in lines.Append("quit"))
                phone.StandardInput.WriteLine(line);
            phone.StandardInput.Close();
            if (!phone.WaitForExit(120000))
                phone.Kill(true);
            return output.Result + errors.Result;
        }

        /// <summary>
        /// Where the text appears, and the text after it.
        /// </summary>
        private static string After(string screens, string text)
        {
            var at = screens.IndexOf(text, StringComparison.Ordinal);
            Assert.True(at >= 0, $"Not shown: {text}{Environment.NewLine}{screens}");
            return screens.Substring(at);
        }

        private static readonly string[] Provision = { "type Provisioning code " + ProvisioningCode, "tap Continue" };

        [Fact]
        public void FreshInstall_ShowsProvisioning_AndAProvisioningCodeCreatesTheHostSystem()
        {
            var screens = Run(Provision);

            After(After(screens, "=== System provisioning ==="), "Enter driver id");
        }

        [Fact]
        public void Provisioning_AnUnknownCodeOrAnEmptyFieldIsRefused()
        {
            var screens = Run("type Provisioning code NOPE", "tap Continue", "tap OK", "tap Manual system entry", "tap Done");

            After(After(screens, "Failed to get system details"), "A system name and URL are required.");
        }

        [Fact]
        public void SettingsFile_CreatesTheHostSystemOnFirstStart()
        {
            var media = Path.Combine(AppData, "external", "media");
            Directory.CreateDirectory(media);
            File.WriteAllText(Path.Combine(media, "smartflow-settings.json"), new JObject
            {
                ["System"] = new JObject
                {
                    ["Name"] = "Demo Haulage",
                    ["TmcUrl"] = _serversUrl + "/tmc/demo/v1/",
                    ["WorkflowId"] = "trial",
                    ["MupEnvironment"] = "Live"
                }
            }.ToString());

            var screens = Run();

            Assert.DoesNotContain("=== System provisioning ===", screens);
            After(screens, "Enter driver id");
        }

        [Fact]
        public void Provisioning_DownloadsTheOrganisationsWorkflowAndConfig()
        {
            Run(Provision);

            var systemFolder = Directory.GetDirectories(Path.Combine(AppData, "files")).Single(d => File.Exists(Path.Combine(d, "config.json")));
            Assert.True(File.Exists(Path.Combine(systemFolder, "loginbydriveridflow.json")));
            var preferences = JObject.Parse(File.ReadAllText(Path.Combine(AppData, "shared_prefs", Path.GetFileName(systemFolder) + ".json")));
            Assert.Equal(OrganisationId, (string)preferences["InstanceGuid"]);
            Assert.Equal("DriverPin", (string)preferences["Workflow.Logon.Type"]);
        }

        [Fact]
        public void Logon_AWrongPinIsRefusedAndTheDriversPinGoesOnShift()
        {
            var screens = Run(Provision.Concat(new[] { "type Driver id 0000", "tap Logon", "tap OK", "type Driver id 4711", "tap Logon" }).ToArray());

            After(After(screens, "Driver pin does not match (4023)"), "=== On shift menu ===");
        }

        [Fact]
        public void Restart_ComesBackWhereTheDriverWas()
        {
            Run(Provision.Concat(new[] { "type Driver id 4711", "tap Logon" }).ToArray());

            var screens = Run();

            Assert.DoesNotContain("Enter driver id", screens);
            After(screens, "=== On shift menu ===");
        }
    }
}
