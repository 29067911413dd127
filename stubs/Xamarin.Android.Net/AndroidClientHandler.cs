// Stand-in for Xamarin.Android.Net.AndroidClientHandler, the HttpClient handler that sends requests
// through Android's own network stack: here, the phone's network. The phone resolves server names
// through its hosts file, named by the ANDROIDHOST_HOSTS environment variable. Each line maps the
// origin an app calls to the origin of a server on this machine, e.g.
//   https://live.fleet-platform.example  http://127.0.0.1:5080
// (lines starting with # are comments). A request to a mapped origin goes to its server; the
// network takes care of the secure connection. Other requests go out as they are.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Android.Net
{
	public class AndroidClientHandler : HttpClientHandler
	{
		public const string HostsVariable = "ANDROIDHOST_HOSTS";

		protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			var uri = request.RequestUri;
			if (uri != null && uri.IsAbsoluteUri
				&& ReadHosts().TryGetValue(uri.GetLeftPart(UriPartial.Authority), out var server))
			{
				request.RequestUri = new UriBuilder(uri) { Scheme = server.Scheme, Host = server.Host, Port = server.Port }.Uri;
			}
			return base.SendAsync(request, cancellationToken);
		}

		static Dictionary<string, Uri> ReadHosts()
		{
			var hosts = new Dictionary<string, Uri>(StringComparer.OrdinalIgnoreCase);
			var file = Environment.GetEnvironmentVariable(HostsVariable);
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
				return hosts;
			foreach (var line in File.ReadAllLines(file))
			{
				var parts = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length < 2 || parts[0].StartsWith("#"))
					continue;
				hosts[new Uri(parts[0]).GetLeftPart(UriPartial.Authority)] = new Uri(parts[1]);
			}
			return hosts;
		}
	}
}
