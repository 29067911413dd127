using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Xunit;

namespace Elnobex.Tests.SmartFlowStart
{
    /// <summary>
    /// SmartFlow on the phone (AndroidHost), started from its MainActivity, against the servers of
    /// stubs/Servers on this machine. The phone's hosts file points the live environment at them;
    /// the host system's TMC URL names them itself. Each run of the app is a process of its own, as
    /// on the phone, since the app keeps its container and databases for the life of its process.
    /// SmartFlow's job tests derive from it.
    /// </summary>
    public abstract class SmartFlowPhone : IAsyncLifetime
    {
        protected readonly string PhoneFolder = Path.Combine(Path.GetTempPath(), "smartflow-tests-" + Guid.NewGuid().ToString("N"));
        private WebApplication _servers;

        protected string ServersUrl { get; private set; }

        protected HttpClient Servers { get; private set; }

        /// <summary>
        /// The handset's maker and model (ANDROIDHOST_DEVICE), when the phone is a particular one.
        /// </summary>
        protected string Device { get; set; }

        /// <summary>
        /// The permissions the phone's user has turned down (ANDROIDHOST_DENIED), comma-separated.
        /// </summary>
        protected string DeniedPermissions { get; set; }

        protected string AppData => Path.Combine(PhoneFolder, "smartflow");

        private string Hosts => Path.Combine(PhoneFolder, "hosts");

        public async Task InitializeAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ServersUrl = $"http://127.0.0.1:{port}";

            await StartServers();
            Servers = new HttpClient { BaseAddress = new Uri(ServersUrl) };

            Directory.CreateDirectory(PhoneFolder);
            File.WriteAllText(Hosts, $"https://live.fleet-platform.example {ServersUrl}\n");
        }

        public async Task DisposeAsync()
        {
            Servers.Dispose();
            await _servers.StopAsync();
            try { Directory.Delete(PhoneFolder, true); } catch (IOException) { }
        }

        /// <summary>
        /// The back office goes down: the phone's calls to the servers are refused from now on.
        /// </summary>
        protected Task StopServers() => _servers.StopAsync();

        /// <summary>
        /// The back office comes up, as a new start of the servers: with the data they start with and
        /// nothing received yet.
        /// </summary>
        protected async Task StartServers()
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(ServersUrl);
            _servers = builder.Build();
            foreach (var type in typeof(global::SmartFlowTmc).Assembly.GetTypes())
                type.GetMethod("Map", BindingFlags.Public | BindingFlags.Static, new[] { typeof(WebApplication) })?.Invoke(null, new object[] { _servers });
            await _servers.StartAsync();
        }

        /// <summary>
        /// The lines that provision the phone with a code of stubs/Servers/data.
        /// </summary>
        protected static string[] Provision(string code) => new[] { "type Provisioning code " + code, "tap Continue" };

        /// <summary>
        /// Starts the app, types these lines, each as it comes, and quits; answers everything the phone showed.
        /// </summary>
        protected string Run(params IEnumerable<string> lines)
        {
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = PhoneFolder
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"));
            start.ArgumentList.Add("smartflow");
            start.Environment["ANDROIDHOST_APPDATA"] = AppData;
            start.Environment["ANDROIDHOST_HOSTS"] = Hosts;
            if (Device != null)
                start.Environment["ANDROIDHOST_DEVICE"] = Device;
            if (DeniedPermissions != null)
                start.Environment["ANDROIDHOST_DENIED"] = DeniedPermissions;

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
        protected static string After(string screens, string text)
        {
            var at = screens.IndexOf(text, StringComparison.Ordinal);
            Assert.True(at >= 0, $"Not shown: {text}{Environment.NewLine}{screens}");
            return screens.Substring(at);
        }
    }
}
