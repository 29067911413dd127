// AndroidHost: the phone, as a console program.
//
//   dotnet run --project stubs/AndroidHost -- <app> [extra=value ...]
//
// <app> is payment, printing or smartflow (or an assembly-qualified activity type). Each extra=value goes
// into the launch Intent's extras (e.g. CallingApplication=SmartPOD DataId=1234 CultureName=en-GB).
// Options, from environment variables:
//   ANDROIDHOST_APPDATA    the app's private data folder (preferences, files); default ./phone/<app>
//   ANDROIDHOST_PROVIDERS  SmartPOD's content providers, one <DataId>.json a file; default ./phone/providers
//   ANDROIDHOST_PRINTER    the file the Bluetooth printer writes what it receives to; default ./phone/printer.out
//   ANDROIDHOST_DEVICE     the handset's maker and model, e.g. "CipherLab RS31" or "Zebra Technologies TC52"
//   ANDROIDHOST_HOSTS      the phone's hosts file: lines "<address the app calls> <server on this machine>"
//   ANDROIDHOST_DENIED     the permissions the user has turned down, e.g. android.permission.ACCESS_BACKGROUND_LOCATION
// Input lines: tap <text>, type <field> <text>, back, show, quit, scan <barcode>, gps <lat> <lon>,
// wait <seconds> (time passes: alarms come due), qr <text> (a QR code held up to the open camera scanner;
// back closes the scanner instead), card <slot> [number] (a driver card put into or taken out of the
// vehicle unit's tachograph slot 1 or 2), sign (a stroke on the signature pad on screen). A picture taken
// with the camera is a blank image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace AndroidHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.Error.WriteLine("usage: AndroidHost <payment|printing|smartflow> [extra=value ...]");
				return 2;
			}
			var app = args[0];
			var extras = new Dictionary<string, string>();
			for (var i = 1; i < args.Length; i++)
			{
				var eq = args[i].IndexOf('=');
				if (eq > 0)
					extras[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
			}
			var phone = Path.Combine(Environment.CurrentDirectory, "phone");
			var options = new HostOptions
			{
				AppDataDirectory = Environment.GetEnvironmentVariable("ANDROIDHOST_APPDATA") ?? Path.Combine(phone, app),
				ProviderDirectory = Environment.GetEnvironmentVariable("ANDROIDHOST_PROVIDERS") ?? Path.Combine(phone, "providers"),
				PrinterOutputFile = Environment.GetEnvironmentVariable("ANDROIDHOST_PRINTER") ?? Path.Combine(phone, "printer.out"),
				Device = Environment.GetEnvironmentVariable("ANDROIDHOST_DEVICE"),
				DeniedPermissions = Environment.GetEnvironmentVariable("ANDROIDHOST_DENIED"),
			};
			using (var session = new HostSession(options))
			{
				var last = session.Start(app, extras);
				Console.WriteLine(last);
				var printed = new object();
				// Screens that change with no input (a timer, an answer from a server) are shown too.
				using (var watcher = new Timer(_ =>
				{
					lock (printed)
					{
						var now = session.Screen();
						if (now != last)
						{
							Console.WriteLine(now);
							last = now;
						}
					}
				}, null, 1000, 1000))
				{
					string line;
					while (!session.IsClosed && (line = Console.ReadLine()) != null)
					{
						lock (printed)
						{
							var answer = session.Send(line);
							Console.WriteLine(answer);
							last = answer;
							if (line.Trim() == "quit")
								break;
						}
					}
				}
			}
			return 0;
		}
	}
}
