// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: hands Xamarin.Forms the phone's services (UI
// thread, timers, assemblies for DependencyService, named sizes, system styles).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	public static class Forms
	{
		public static bool IsInitialized { get; private set; }

		public static Context Context { get; private set; }

		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			if (IsInitialized)
				return;
			Device.PlatformServices = new AndroidPlatformServices();
			Device.Info = new AndroidDeviceInfo();
			// The idiom is always Phone in this stub, whereas Xamarin.Forms chooses Phone or
			// Tablet from the device's screen size.
			Device.SetIdiom(TargetIdiom.Phone);
			// Flow direction is fixed to left-to-right in this stub, whereas Xamarin.Forms takes
			// it from the device's layout direction.
			Device.SetFlowDirection(FlowDirection.LeftToRight);
			Ticker.SetDefault(new AndroidTicker());
			DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
			IsInitialized = true;
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	sealed class AndroidPlatformServices : IPlatformServices
	{
		static readonly string[] SkippedAssemblies = { "System.", "Microsoft.", "mscorlib", "netstandard", "xunit", "testhost", "NuGet.", "Newtonsoft.", "NLog", "Polly", "IdentityModel", "coverlet" };
		Assembly[] assemblies;

		public bool IsInvokeRequired => !PhoneHost.IsMainThread;

		public string RuntimePlatform => Device.Android;

		/// <summary>
		/// This is always Light in this stub, whereas Xamarin.Forms reads the phone's night-mode
		/// setting.
		/// </summary>
		public OSAppTheme RequestedTheme => OSAppTheme.Light;

		public void BeginInvokeOnMainThread(Action action) => PhoneHost.Post(action);

		public Ticker CreateTicker() => new AndroidTicker();

		/// <summary>The app's assemblies: every one shipped beside it, as the APK holds them, loaded on first ask.</summary>
		public Assembly[] GetAssemblies()
		{
			if (assemblies != null)
				return assemblies;
			var folder = AppContext.BaseDirectory;
			foreach (var file in Directory.GetFiles(folder, "*.dll"))
			{
				var name = Path.GetFileNameWithoutExtension(file);
				if (SkippedAssemblies.Any(s => name.StartsWith(s, StringComparison.OrdinalIgnoreCase)))
					continue;
				try
				{
					Assembly.Load(AssemblyName.GetAssemblyName(file));
				}
				catch (Exception)
				{
					// not a loadable .NET assembly of this app
				}
			}
			return assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();
		}

		public string GetHash(string input) => GetMD5Hash(input);

		public string GetMD5Hash(string input)
		{
			using (var md5 = MD5.Create())
				return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
		}

		public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
		{
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 14;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: return 16;
				case NamedSize.Caption: return 12;
				case NamedSize.Header: return 96;
				case NamedSize.Subtitle: return 16;
				case NamedSize.Title: return 24;
				default: return 14;
			}
		}

		public Color GetNamedColor(string name) => Color.Default;

		public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
		{
			using (var client = new HttpClient())
			{
				var response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
					return null;
				return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
			}
		}

		public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorage(Path.Combine(PhoneHost.AppDataDirectory, "files"));

		public void OpenUriAction(Uri uri) => global::Android.App.Application.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));

		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			var handler = new Handler(Looper.MainLooper);
			void Tick()
			{
				if (callback())
					handler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
			}
			handler.PostDelayed(Tick, (long)interval.TotalMilliseconds);
		}

		public void QuitApplication() => PhoneHost.CurrentActivity?.Finish();

		/// <summary>No view is drawn: a view's size is its text at the phone's text size, one line high.</summary>
		public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
		{
			var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.GetValue(Entry.TextProperty) as string ?? string.Empty;
			// Nothing is measured in this stub, unlike Xamarin.Forms, which measures the native
			// view. A 10-character label asks for 80 wide, text under five characters still gets
			// 40, and an infinite width constraint never clips the estimate.
			var width = Math.Min(double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint, Math.Max(40, text.Length * 8));
			return new SizeRequest(new Size(width, 40));
		}
	}

	sealed class AndroidDeviceInfo : DeviceInfo
	{
		/// <summary>
		/// These sizes are fixed in this stub (1080 by 1920 pixels at scale 3, which gives 360 by
		/// 640), whereas Xamarin.Forms reads the display's metrics.
		/// </summary>
		public override Size PixelScreenSize => new Size(1080, 1920);

		public override Size ScaledScreenSize => new Size(360, 640);

		public override double ScalingFactor => 3;
	}

	/// <summary>Animation frames on the UI thread, about sixty a second.</summary>
	sealed class AndroidTicker : Ticker
	{
		Timer timer;

		protected override void EnableTimer()
		{
			timer?.Dispose();
			timer = new Timer(_ => PhoneHost.Post(() => SendSignals(-1)), null, 16, 16);
		}

		protected override void DisableTimer()
		{
			timer?.Dispose();
			timer = null;
		}
	}

	/// <summary>The phone's text styles, which Device.Styles names.</summary>
	public sealed class ResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources()
		{
			var resources = new ResourceDictionary();
			resources[Device.Styles.TitleStyleKey] = LabelStyle(24);
			resources[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
			resources[Device.Styles.BodyStyleKey] = LabelStyle(16);
			resources[Device.Styles.CaptionStyleKey] = LabelStyle(12);
			resources[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
			resources[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
			return resources;
		}

		static Style LabelStyle(double fontSize)
		{
			var style = new Style(typeof(Label));
			style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
			return style;
		}
	}

	sealed class IsolatedStorage : IIsolatedStorageFile
	{
		readonly string root;

		public IsolatedStorage(string root)
		{
			this.root = root;
			Directory.CreateDirectory(root);
		}

		string Full(string path) => Path.Combine(root, path);

		public Task CreateDirectoryAsync(string path)
		{
			Directory.CreateDirectory(Full(path));
			return Task.CompletedTask;
		}

		public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

		public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

		public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
			=> Task.FromResult<Stream>(File.Open(Full(path), mode, access));

		public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
			=> Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
	}
}
