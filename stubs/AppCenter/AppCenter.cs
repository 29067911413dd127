// Stand-in for Microsoft.AppCenter, Microsoft.AppCenter.Analytics and Microsoft.AppCenter.Crashes: the
// telemetry service is not reached; what the app sends it is written to the debug log and kept, for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<string> sent = new List<string>();

        public static bool Configured { get; private set; }

        public static string AppSecret { get; private set; }

        /// <summary>Everything sent to App Center since start, one line each.</summary>
        public static IReadOnlyList<string> Sent
        {
            get
            {
                lock (sent)
                    return sent.ToList();
            }
        }

        public static event Action<string> LogWritten;

        public static void Start(string appSecret, params Type[] services)
        {
            AppSecret = appSecret;
            Configured = true;
            Log("start " + string.Join(", ", services.Select(s => s.Name)));
        }

        internal static void Log(string line)
        {
            lock (sent)
                sent.Add(line);
            System.Diagnostics.Debug.WriteLine("AppCenter: " + line);
            LogWritten?.Invoke(line);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
        public static void TrackEvent(string name) => TrackEvent(name, null);

        public static void TrackEvent(string name, IDictionary<string, string> properties)
        {
            // Only Start is checked in this stub; App Center also drops the event when Analytics
            // was not among the services started.
            if (!AppCenter.Configured)
                return;
            var props = properties == null || properties.Count == 0 ? string.Empty : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            AppCenter.Log("event " + name + props);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        /// <summary>
        /// The properties are dropped in this stub, unlike App Center, which sends them with the
        /// error.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.Configured)
                return;
            AppCenter.Log("error " + exception.GetType().Name + ": " + exception.Message);
        }
    }
}
