// The phone as a console: starts an app's MainActivity on the phone stand-in, shows its screen as text and
// takes the user's input lines (tap, type, back, show, quit, sign, pull, scroll, notification) and the devices'
// lines (scan, qr, gps, wait).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Mobile;
using MotionEvent = Android.Views.MotionEvent;
using MotionEventActions = Android.Views.MotionEventActions;
using XFApplication = Xamarin.Forms.Application;

namespace AndroidHost
{
	public sealed class HostOptions
	{
		/// <summary>The app's private data (files, preferences, secure storage, databases).</summary>
		public string AppDataDirectory { get; set; }

		/// <summary>SmartPOD's content providers: one JSON file per DataId.</summary>
		public string ProviderDirectory { get; set; }

		/// <summary>The file the Bluetooth printer writes what it receives to.</summary>
		public string PrinterOutputFile { get; set; }

		/// <summary>The phone's maker and model, e.g. "CipherLab RS31" or "Zebra Technologies TC52".</summary>
		public string Device { get; set; }

		/// <summary>The permissions the phone's user has turned down, comma-separated, e.g. "android.permission.ACCESS_BACKGROUND_LOCATION".</summary>
		public string DeniedPermissions { get; set; }

		/// <summary>How long the UI thread must be quiet before a screen counts as shown.</summary>
		public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(300);

		/// <summary>The longest a step waits for the UI thread to go quiet.</summary>
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);
	}

	/// <summary>
	/// One run of an app on the phone. Send takes one input line and answers what the phone then shows:
	/// the events since the last line (notifications, other apps started, the app closing) and the screen.
	/// </summary>
	public sealed class HostSession : IDisposable
	{
		static readonly Dictionary<string, string> Apps = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			["payment"] = "Elnobex.Mobile.Payment.Droid.MainActivity, Elnobex.Mobile.Payment.Droid",
			["printing"] = "Elnobex.Mobile.Printing.Droid.MainActivity, Elnobex.Mobile.Printing.Droid",
			["smartflow"] = "Elnobex.SmartFlow.Droid.MainActivity, Elnobex.SmartFlow.Droid",
		};

		static readonly Dictionary<string, string> Packages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			["payment"] = "com.elnobex.mobile.payment",
			["printing"] = "com.elnobex.mobile.printing",
			["smartflow"] = "com.Elnobex.SmartFlow",
		};

		readonly HostOptions options;
		readonly List<string> events = new List<string>();
		readonly List<object> alerts = new List<object>();
		readonly DataWedge dataWedge = new DataWedge();
		readonly Camera camera = new Camera();
		readonly Vehicle vehicle;
		readonly NavigationApp navigationApp;
		List<Page> shownPages = new List<Page>();
		Activity activity;
		bool closed;

		public HostSession(HostOptions options)
		{
			this.options = options;
			PhoneHost.AppDataDirectory = Path.GetFullPath(options.AppDataDirectory);
			PhoneHost.ProviderDirectory = string.IsNullOrEmpty(options.ProviderDirectory) ? null : Path.GetFullPath(options.ProviderDirectory);
			PhoneHost.PrinterOutputFile = string.IsNullOrEmpty(options.PrinterOutputFile) ? null : Path.GetFullPath(options.PrinterOutputFile);
			Directory.CreateDirectory(PhoneHost.AppDataDirectory);
			// On Android the personal folder (where .NET code keeps its files) is the app's files folder.
			var files = Path.Combine(PhoneHost.AppDataDirectory, "files");
			Directory.CreateDirectory(files);
			Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
			if (!string.IsNullOrWhiteSpace(options.Device))
			{
				var parts = options.Device.Trim();
				var split = parts.LastIndexOf(' ');
				Android.OS.Build.Manufacturer = split < 0 ? parts : parts.Substring(0, split);
				Android.OS.Build.Model = split < 0 ? parts : parts.Substring(split + 1);
			}
			foreach (var permission in (options.DeniedPermissions ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				PhoneHost.DeniedPermissions.Add(permission);
			if (PhoneHost.ProviderDirectory != null)
				PhoneHost.InstallApp("com.elnobex.smartpod");

			PhoneHost.NotificationPosted += OnNotification;
			PhoneHost.ActivityStarted += OnActivityStarted;
			PhoneHost.ActivityFinished += OnActivityFinished;
			PhoneHost.Crashed += OnCrash;
			PhoneHost.BroadcastSent += dataWedge.OnBroadcast;
			vehicle = new Vehicle(AddEvent);
			PhoneHost.BroadcastSent += vehicle.OnBroadcast;
			navigationApp = new NavigationApp(AddEvent);
			CrossMedia.CameraCapture = cameraOptions => camera.TakePicture();
			MobileBarcodeScanner.Camera = () =>
			{
				AddEvent("camera scanner open: qr <text> shows it a code, back closes it");
				return camera.Scan();
			};
			MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => AddAlert(args));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => AddAlert(args));
			MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => AddAlert(args));
		}

		/// <summary>The activity the app was started with.</summary>
		public Activity Activity => activity;

		public bool IsClosed => closed;

		/// <summary>
		/// Starts the app (payment, printing, smartflow, or an assembly-qualified activity type) with these
		/// intent extras, and answers the first screen.
		/// </summary>
		public string Start(string app, IDictionary<string, string> extras)
		{
			var typeName = Apps.TryGetValue(app, out var known) ? known : app;
			var type = FindType(typeName) ?? throw new ArgumentException("No activity " + typeName + " in this build.");
			PhoneHost.PackageName = Packages.TryGetValue(app, out var package) ? package : type.Namespace?.ToLowerInvariant();
			PhoneHost.AppAssembly = type.Assembly;
			var intent = new Intent(Intent.ActionMain);
			foreach (var extra in extras ?? new Dictionary<string, string>())
				intent.PutExtra(extra.Key, extra.Value);
			activity = PhoneHost.LaunchActivity(type, intent);
			return Settle();
		}

		static Type FindType(string typeName)
		{
			var type = Type.GetType(typeName, false);
			if (type != null)
				return type;
			var comma = typeName.IndexOf(',');
			if (comma < 0)
				return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
			var file = Path.Combine(AppContext.BaseDirectory, typeName.Substring(comma + 1).Trim() + ".dll");
			return File.Exists(file) ? Assembly.LoadFrom(file).GetType(typeName.Substring(0, comma).Trim(), false) : null;
		}

		/// <summary>Takes one input line and answers what the phone shows afterwards.</summary>
		public string Send(string line)
		{
			line = (line ?? string.Empty).Trim();
			var space = line.IndexOf(' ');
			var command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
			var rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
			string answer;
			try
			{
				switch (command)
				{
					case "":
					case "show":
						answer = null;
						break;
					case "tap":
						answer = UntilShown(() => Tap(rest));
						break;
					case "type":
						answer = UntilShown(() => TypeInto(rest));
						break;
					case "notification":
						answer = rest.Length == 0 ? "Use: notification <text>" : PhoneHost.OpenNotification(rest) ? null : "No notification shows \"" + rest + "\".";
						break;
					case "sign":
						answer = OnScreen<SignaturePad.Forms.SignaturePadView>("No signature pad on screen.", pad =>
							pad.Strokes = new[] { new[] { new Point(10, 40), new Point(30, 10), new Point(50, 40), new Point(70, 10) } });
						break;
					case "pull":
						answer = OnScreen<ListView>("No list to pull down.", list => list.BeginRefresh());
						break;
					case "scroll":
						answer = OnScreen<ListView>("No list to scroll.", ScrollToEnd);
						break;
					case "back":
						if (camera.Cancel())
						{
							answer = null;
							break;
						}
						// As on Android, back cancels an open action sheet: it closes with no choice.
						if (OpenAlerts().OfType<ActionSheetArguments>().LastOrDefault() is ActionSheetArguments sheet)
						{
							sheet.SetResult(null);
							answer = null;
							break;
						}
						PhoneHost.RunOnMainThread(() =>
						{
							if (PhoneHost.CurrentActivity is Activity current)
								current.OnBackPressed();
						});
						answer = null;
						break;
					case "scan":
						PhoneHost.PressScanTrigger(rest);
						answer = null;
						break;
					case "qr":
						answer = rest.Length == 0 ? "Use: qr <text>" : camera.Show(rest.Replace("\\n", "\n")) ? null : "No camera scanner is open.";
						break;
					case "gps":
						answer = Gps(rest);
						break;
					// The in-vehicle tablet: its vehicle unit, the home button, the navigation app's quick-launch button.
					case "vehicle":
						answer = vehicle.Switch(rest);
						break;
					case "home":
						PhoneHost.SendToBackground();
						answer = "(the app is in the background)";
						break;
					case "quicklaunch":
						answer = vehicle.TapQuickLaunch();
						break;
					case "wait":
						answer = Wait(rest);
						break;
					case "card":
						answer = vehicle.Card(rest);
						break;
					case "quit":
						closed = true;
						return "bye";
					default:
						answer = "Unknown command. Use: tap <text>, type <field> <text>, back, show, sign, pull, scroll, notification <text>, scan <barcode>, qr <text>, gps <lat> <lon>, wait <seconds>, card <slot> [number], vehicle on|off, home, quicklaunch, quit";
						break;
				}
			}
			catch (Exception ex)
			{
				answer = "! " + ex.Message;
			}
			var screen = Settle();
			return answer == null ? screen : answer + Environment.NewLine + screen;
		}

		string Gps(string rest)
		{
			var parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length < 2
				|| !double.TryParse(parts[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat)
				|| !double.TryParse(parts[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lon))
				return "Use: gps <latitude> <longitude>";
			PhoneHost.SetLocation(lat, lon);
			return null;
		}

		/// <summary>
		/// The finger on the first view of this kind on screen: drawing a signature on a signature pad, pulling a list
		/// down (it refreshes) or scrolling it to its end (each of its rows comes into view on the way).
		/// </summary>
		string OnScreen<T>(string none, Action<T> act) where T : View
		{
			string answer = none;
			PhoneHost.RunOnMainThread(() =>
			{
				var view = Descendants(TopPage).OfType<T>().FirstOrDefault(v => v.IsVisible);
				if (view == null)
					return;
				act(view);
				answer = null;
			});
			return answer;
		}

		static void ScrollToEnd(ListView list)
		{
			ITemplatedItemsList<Cell> items = list.TemplatedItems;
			var cells = list.IsGroupingEnabled ? Enumerable.Range(0, items.Count).SelectMany(g => items.GetGroup(g)) : items;
			foreach (var cell in cells.ToList())
				list.SendCellAppearing(cell);
		}

		static IEnumerable<Element> Descendants(Element element)
		{
			if (element == null)
				yield break;
			yield return element;
			foreach (var child in ((IElementController)element).LogicalChildren)
				foreach (var descendant in Descendants(child))
					yield return descendant;
		}

		string Wait(string rest)
		{
			if (!double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds))
				return "Use: wait <seconds>";
			// Time passes for the whole phone: its alarms come due on the phone's clock as it runs, and the
			// app's own timers run on this machine's clock, so the wait is a real one.
			Thread.Sleep(TimeSpan.FromSeconds(seconds));
			return null;
		}

		/// <summary>Waits for the UI thread to go quiet, brings page appearance up to date and renders the screen.</summary>
		string Settle()
		{
			PhoneHost.WaitForIdle(options.Quiet, options.Timeout);
			PhoneHost.RunOnMainThread(UpdateShownPages);
			PhoneHost.WaitForIdle(options.Quiet, options.Timeout);
			return Screen();
		}

		/// <summary>The events since the last call and the screen as text.</summary>
		public string Screen()
		{
			var sb = new StringBuilder();
			lock (events)
			{
				foreach (var e in events)
					sb.AppendLine("* " + e);
				events.Clear();
			}
			string screen = null;
			PhoneHost.RunOnMainThread(() =>
			{
				UpdateShownPages();
				screen = new ScreenWriter(this).Write();
			});
			sb.Append(screen);
			return sb.ToString().TrimEnd();
		}

		/// <summary>
		/// What the user taps or types into may come on screen (or be enabled, or a dialog go) a moment later,
		/// when the app has heard from a server: the phone is looked at again for a few seconds before the
		/// line is answered that it can't be done.
		/// </summary>
		string UntilShown(Func<string> act)
		{
			var answer = act();
			for (var until = DateTime.UtcNow.AddSeconds(5); answer != null && !answer.StartsWith("Choose one of") && DateTime.UtcNow < until; answer = act())
			{
				Thread.Sleep(200);
				PhoneHost.RunOnMainThread(UpdateShownPages);
			}
			return answer;
		}

		void AddEvent(string text)
		{
			lock (events)
				events.Add(text);
		}

		void OnNotification(int id, Notification notification) => AddEvent("notification: " + notification);

		void OnActivityStarted(Intent intent) => AddEvent("started " + (intent.Component?.FlattenToString() ?? intent.Action) + (intent.Data != null ? " " + intent.Data : string.Empty));

		void OnActivityFinished(Activity finished)
		{
			if (finished != activity)
				return;
			closed = true;
			AddEvent("app closed, result " + finished.ResultCode);
		}

		void OnCrash(Exception ex) => AddEvent("app crashed: " + ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace);

		void AddAlert(object args)
		{
			lock (alerts)
				alerts.Add(args);
		}

		List<object> OpenAlerts()
		{
			lock (alerts)
			{
				alerts.RemoveAll(a => AlertTask(a).IsCompleted);
				return alerts.ToList();
			}
		}

		static System.Threading.Tasks.Task AlertTask(object alert)
		{
			switch (alert)
			{
				case AlertArguments a: return a.Result.Task;
				case ActionSheetArguments s: return s.Result.Task;
				case PromptArguments p: return p.Result.Task;
				default: return System.Threading.Tasks.Task.CompletedTask;
			}
		}

		// Pages on screen

		/// <summary>The pages on screen, outermost first: the main page, its current child pages, then modal pages.</summary>
		static List<Page> VisiblePages()
		{
			var pages = new List<Page>();
			var app = XFApplication.Current;
			if (app?.MainPage == null)
				return pages;
			AddChain(app.MainPage, pages);
			foreach (var modal in app.MainPage.Navigation.ModalStack)
				AddChain(modal, pages);
			foreach (var popup in PopupPages())
				AddChain(popup, pages);
			return pages;
		}

		static void AddChain(Page page, List<Page> pages)
		{
			while (page != null)
			{
				pages.Add(page);
				switch (page)
				{
					case NavigationPage nav: page = nav.CurrentPage; break;
					case TabbedPage tabs: page = tabs.CurrentPage; break;
					case CarouselPage carousel: page = carousel.CurrentPage; break;
					case FlyoutPage flyout: page = flyout.IsPresented ? flyout.Flyout : flyout.Detail; break;
					default: page = null; break;
				}
			}
		}

		/// <summary>The popup pages (Rg.Plugins.Popup) open now, when the app uses them.</summary>
		static IEnumerable<Page> PopupPages()
		{
			var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Rg.Plugins.Popup.Services.PopupNavigation", false)).FirstOrDefault(t => t != null);
			var instance = type?.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
			var stack = instance?.GetType().GetProperty("PopupStack")?.GetValue(instance) as IEnumerable;
			return stack?.OfType<Page>().ToList() ?? Enumerable.Empty<Page>();
		}

		/// <summary>As the platform does, a page that leaves the screen disappears and one that comes on appears.</summary>
		void UpdateShownPages()
		{
			var now = VisiblePages();
			// A page on screen has its platform view: what it queued for the platform (alerts) goes out now.
			foreach (var page in now)
			{
				page.IsPlatformEnabled = true;
				// The platform gives a page that comes on screen the screen's size (portrait, in dp).
				if (page.Width <= 0)
					page.Layout(new Rectangle(0, 0, 360, 640));
			}
			foreach (var gone in shownPages.Where(p => !now.Contains(p)).Reverse().ToList())
				gone.SendDisappearing();
			foreach (var page in now.Where(p => !shownPages.Contains(p)).ToList())
			{
				page.SendAppearing();
				// A web view gets its platform view with its page, hidden or not, and loads its source.
				foreach (var web in Descendants(page).OfType<WebView>())
					Xamarin.Forms.Platform.Android.WebViewRenderer.For(web);
			}
			shownPages = now;
		}

		Page TopPage => VisiblePages().LastOrDefault();

		// Input

		string Tap(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
				return "Use: tap <text>";
			string answer = null;
			PhoneHost.RunOnMainThread(() =>
			{
				Touch();
				answer = TapOnUi(text);
			});
			return answer;
		}

		/// <summary>The finger on the screen: the activity in front gets its touch down and up before the tap acts.</summary>
		static void Touch()
		{
			var current = PhoneHost.CurrentActivity;
			if (current == null)
				return;
			// Where the tapped view lies is not known without a layout: the middle of the screen.
			var now = Android.OS.SystemClock.UptimeMillis();
			current.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, 540, 960, 0));
			current.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Up, 540, 960, 0));
		}

		string TapOnUi(string text)
		{
			foreach (var dialog in PhoneHost.Dialogs)
			{
				if (dialog.Press(text))
					return null;
			}
			foreach (var alert in OpenAlerts())
			{
				switch (alert)
				{
					case AlertArguments a when Same(a.Accept, text):
						a.SetResult(true);
						return null;
					case AlertArguments a when Same(a.Cancel, text):
						a.SetResult(false);
						return null;
					case ActionSheetArguments s when Same(s.Cancel, text) || Same(s.Destruction, text) || s.Buttons.Any(b => Same(b, text)):
						s.SetResult(new[] { s.Cancel, s.Destruction }.Concat(s.Buttons).First(b => Same(b, text)));
						return null;
					case PromptArguments p when Same(p.Accept, text):
						p.SetResult(p.InitialValue ?? string.Empty);
						return null;
					case PromptArguments p when Same(p.Cancel, text):
						p.SetResult(null);
						return null;
				}
			}
			if (OpenAlerts().Any() || PhoneHost.Dialogs.Any())
				return "A dialog is open: tap one of its buttons.";
			var page = TopPage;
			if (page == null)
				return "Nothing on screen.";
			var toolbar = VisiblePages().SelectMany(p => p.ToolbarItems).FirstOrDefault(t => Same(ToolbarName(t), text));
			if (toolbar != null)
			{
				if (!toolbar.IsEnabled)
					return "\"" + text + "\" is disabled.";
				((IMenuItemController)toolbar).Activate();
				return null;
			}
			var writer = new ScreenWriter(this);
			writer.Write();
			// Of several with the same text, "<text> #2" taps the second.
			var nth = System.Text.RegularExpressions.Regex.Match(text, @"^(.*\S)\s+#(\d+)$");
			var target = nth.Success
				? writer.Tappables.Where(t => Same(t.Text, nth.Groups[1].Value)).Skip(int.Parse(nth.Groups[2].Value) - 1).FirstOrDefault()
				: writer.Tappables.FirstOrDefault(t => Same(t.Text, text))
					?? writer.Tappables.FirstOrDefault(t => t.Text != null && t.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
			if (target == null)
				return "Nothing to tap called \"" + text + "\".";
			if (!target.Enabled)
				return "\"" + target.Text + "\" is disabled.";
			target.Tap();
			return null;
		}

		string TypeInto(string rest)
		{
			string answer = null;
			PhoneHost.RunOnMainThread(() =>
			{
				var writer = new ScreenWriter(this);
				writer.Write();
				// The field name is the longest start of the line that names a field; the rest is the text.
				foreach (var field in writer.Fields.OrderByDescending(f => f.Name?.Length ?? 0))
				{
					if (field.Name == null || !rest.StartsWith(field.Name, StringComparison.OrdinalIgnoreCase))
						continue;
					if (rest.Length > field.Name.Length && rest[field.Name.Length] != ' ')
						continue;
					var value = rest.Substring(field.Name.Length).Trim();
					if (!field.Enabled)
					{
						answer = "\"" + field.Name + "\" is read-only.";
						return;
					}
					answer = field.Enter(value);
					return;
				}
				answer = "No field called like the start of \"" + rest + "\".";
			});
			return answer;
		}

		/// <summary>A toolbar item is named by its text, or by its automation id when it shows only a picture.</summary>
		static string ToolbarName(ToolbarItem item) => string.IsNullOrEmpty(item.Text) ? item.AutomationId : item.Text;

		static bool Same(string a, string b) => a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);

		/// <summary>Quits: the app's process stops with the session.</summary>
		public void Dispose()
		{
			PhoneHost.KillApp();
			PhoneHost.NotificationPosted -= OnNotification;
			PhoneHost.ActivityStarted -= OnActivityStarted;
			PhoneHost.ActivityFinished -= OnActivityFinished;
			PhoneHost.Crashed -= OnCrash;
			PhoneHost.BroadcastSent -= dataWedge.OnBroadcast;
			dataWedge.Detach();
			PhoneHost.BroadcastSent -= vehicle.OnBroadcast;
			vehicle.Detach();
			navigationApp.Detach();
			camera.Cancel();
			CrossMedia.CameraCapture = null;
			MobileBarcodeScanner.Camera = null;
			MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
			MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
		}

		internal sealed class Tappable
		{
			public string Text;
			public bool Enabled = true;
			public Action Tap;
		}

		internal sealed class Field
		{
			public string Name;
			public bool Enabled = true;
			public Func<string, string> Enter;
		}

		/// <summary>Writes the screen as text, and notes what on it can be tapped and typed into.</summary>
		sealed class ScreenWriter
		{
			readonly HostSession session;
			readonly StringBuilder sb = new StringBuilder();
			string lastLabel;

			public ScreenWriter(HostSession session) => this.session = session;

			public List<Tappable> Tappables { get; } = new List<Tappable>();

			public List<Field> Fields { get; } = new List<Field>();

			public string Write()
			{
				if (session.closed && PhoneHost.CurrentActivity == null)
					return "(the app is closed)";
				var pages = VisiblePages();
				if (pages.Count == 0)
					return "(no page on screen)";
				var top = pages.Last();
				var title = pages.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrWhiteSpace(t));
				sb.AppendLine("=== " + (title ?? top.GetType().Name) + " ===");
				var tabs = pages.OfType<TabbedPage>().LastOrDefault();
				if (tabs != null)
				{
					sb.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title)));
					foreach (var child in tabs.Children.Where(c => c != tabs.CurrentPage))
						Tappables.Add(new Tappable { Text = child.Title, Tap = () => tabs.CurrentPage = child });
				}
				var toolbar = pages.SelectMany(p => p.ToolbarItems).Where(t => !string.IsNullOrEmpty(ToolbarName(t))).ToList();
				if (toolbar.Count > 0)
					sb.AppendLine("toolbar: " + string.Join(" ", toolbar.Select(t => StatusIcon(t) is string icon ? "[" + icon + "]" : "(" + ToolbarName(t) + ")")));
				if (top.IsBusy)
					sb.AppendLine("(busy)");
				WriteElement(top, 0);
				foreach (var dialog in PhoneHost.Dialogs)
					WriteDialog(dialog.Title, dialog.Message, dialog.ButtonTexts);
				foreach (var alert in session.OpenAlerts())
				{
					switch (alert)
					{
						case AlertArguments a: WriteDialog(a.Title, a.Message, new[] { a.Cancel, a.Accept }); break;
						case ActionSheetArguments s: WriteDialog(s.Title, null, s.Buttons.Concat(new[] { s.Destruction, s.Cancel })); break;
						case PromptArguments p: WriteDialog(p.Title, p.Message, new[] { p.Cancel, p.Accept }); break;
					}
				}
				return sb.ToString().TrimEnd();
			}

			/// <summary>A toolbar item that does nothing when tapped is a status icon: its picture is what it shows.</summary>
			static string StatusIcon(ToolbarItem item)
				=> item.Command == null && typeof(MenuItem).GetField(nameof(MenuItem.Clicked), BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(item) == null
					? (item.IconImageSource as FileImageSource)?.File
					: null;

			void WriteDialog(string title, string message, IEnumerable<string> buttons)
			{
				sb.AppendLine("+--- " + (title ?? "alert"));
				if (!string.IsNullOrEmpty(message))
					sb.AppendLine("| " + message);
				sb.AppendLine("| " + string.Join(" ", buttons.Where(b => !string.IsNullOrEmpty(b)).Select(b => "(" + b + ")")));
				sb.AppendLine("+---");
			}

			void Line(int depth, string text)
			{
				if (!string.IsNullOrWhiteSpace(text))
					sb.Append(' ', depth * 2).AppendLine(text.Replace("\n", " ").Replace("\r", string.Empty));
			}

			void WriteElement(Element element, int depth)
			{
				if (element is VisualElement ve && !ve.IsVisible)
					return;
				var depthHere = depth;
				if (element is SignaturePad.Forms.SignaturePadView pad)
					Line(depth, "[signature: " + (pad.IsBlank ? "blank" : "signed") + "]");
				switch (element)
				{
					case Label label:
						lastLabel = LabelText(label);
						Line(depth, lastLabel);
						AddTapGesture(label, lastLabel);
						return;
					case Button button:
						// A button showing only an image is named as an image button is.
						var buttonText = string.IsNullOrEmpty(button.Text) ? button.AutomationId : button.Text;
						Line(depth, "(" + buttonText + ")" + (button.IsEnabled ? string.Empty : " disabled"));
						Tappables.Add(new Tappable { Text = buttonText, Enabled = button.IsEnabled, Tap = button.SendClicked });
						return;
					case ImageButton imageButton:
						var name = imageButton.AutomationId ?? AutomationProperties.GetName(imageButton) ?? "image button";
						Line(depth, "(" + name + ")");
						Tappables.Add(new Tappable { Text = name, Enabled = imageButton.IsEnabled, Tap = () => ((IButtonController)imageButton).SendClicked() });
						return;
					case Entry entry:
						WriteField(depth, entry, entry.Placeholder, entry.IsPassword && !string.IsNullOrEmpty(entry.Text) ? new string('*', entry.Text.Length) : entry.Text, value =>
						{
							entry.Text = value;
							entry.SendCompleted();
							return null;
						});
						return;
					case Editor editor:
						WriteField(depth, editor, editor.Placeholder, editor.Text, value =>
						{
							editor.Text = value;
							editor.SendCompleted();
							return null;
						});
						return;
					case SearchBar search:
						WriteField(depth, search, search.Placeholder, search.Text, value =>
						{
							search.Text = value;
							search.OnSearchButtonPressed();
							return null;
						});
						return;
					case Picker picker:
						var items = picker.Items.Count > 0 ? picker.Items.ToList() : (picker.ItemsSource?.Cast<object>().Select(i => picker.ItemDisplayBinding == null ? i?.ToString() : DisplayOf(picker, i)).ToList() ?? new List<string>());
						WriteField(depth, picker, picker.Title, picker.SelectedIndex >= 0 && picker.SelectedIndex < items.Count ? items[picker.SelectedIndex] : null, value =>
						{
							var index = items.FindIndex(i => Same(i, value));
							if (index < 0)
								return "Choose one of: " + string.Join(", ", items);
							picker.SelectedIndex = index;
							return null;
						});
						Line(depth + 1, "choices: " + string.Join(", ", items));
						return;
					case DatePicker datePicker:
						WriteField(depth, datePicker, null, datePicker.Date.ToString(datePicker.Format), value =>
						{
							datePicker.Date = DateTime.Parse(value, System.Globalization.CultureInfo.CurrentCulture);
							return null;
						});
						return;
					case Switch toggle:
						Line(depth, "[" + (toggle.IsToggled ? "on" : "off") + "] " + lastLabel);
						Tappables.Add(new Tappable { Text = lastLabel, Enabled = toggle.IsEnabled, Tap = () => toggle.IsToggled = !toggle.IsToggled });
						return;
					case CheckBox check:
						Line(depth, "[" + (check.IsChecked ? "x" : " ") + "] " + lastLabel);
						Tappables.Add(new Tappable { Text = lastLabel, Enabled = check.IsEnabled, Tap = () => check.IsChecked = !check.IsChecked });
						return;
					case ActivityIndicator indicator:
						if (indicator.IsRunning)
							Line(depth, "(busy)");
						return;
					case ProgressBar progress:
						Line(depth, "progress " + Math.Round(progress.Progress * 100) + "%");
						return;
					case ListView list:
						WriteList(list, depth);
						return;
					case CollectionView collection:
						WriteCollection(collection, depth);
						return;
					case WebView web:
						var browser = Xamarin.Forms.Platform.Android.WebViewRenderer.For(web);
						Line(depth, "[web page " + (browser.Url ?? (web.Source as UrlWebViewSource)?.Url) + "]");
						foreach (var text in browser.Lines)
							Line(depth + 1, text);
						foreach (var link in browser.Links)
						{
							Line(depth + 1, "(" + link.Key + ")");
							Tappables.Add(new Tappable { Text = link.Key, Tap = () => browser.Follow(link.Value) });
						}
						foreach (var field in browser.Fields.Where(f => f.Type != "hidden"))
						{
							var shown = field.Type == "password" && !string.IsNullOrEmpty(field.Value) ? new string('*', field.Value.Length) : field.Value;
							Line(depth + 1, "[" + field.Label + ": " + shown + "]");
							Fields.Add(new Field { Name = field.Label, Enter = value => { field.Value = value; return null; } });
						}
						foreach (var button in browser.Buttons)
						{
							Line(depth + 1, "(" + button.Text + ")");
							Tappables.Add(new Tappable { Text = button.Text, Tap = () => browser.Submit(button) });
						}
						return;
				}
				if (element is View view && (view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() || TapEffect(view) != null))
				{
					var start = Tappables.Count;
					var mark = sb.Length;
					foreach (var child in ((IElementController)element).LogicalChildren)
						WriteElement(child, depthHere);
					var text = sb.ToString(mark, sb.Length - mark).Replace(Environment.NewLine, " ").Trim();
					// A picture that answers a tap is named by its automation id, or by its picture's.
					var picture = view.AutomationId ?? ((IElementController)view).LogicalChildren.OfType<VisualElement>().FirstOrDefault(c => c.AutomationId != null)?.AutomationId;
					if (text.Length == 0 && picture != null)
						Line(depth, "(" + (text = picture) + ")");
					AddTapGesture(view, System.Text.RegularExpressions.Regex.Replace(text, @"\s+", " "));
					return;
				}
				foreach (var child in ((IElementController)element).LogicalChildren)
					WriteElement(child, depthHere);
			}

			static string DisplayOf(Picker picker, object item)
			{
				var probe = new Label { BindingContext = item };
				probe.SetBinding(Label.TextProperty, picker.ItemDisplayBinding);
				return probe.Text;
			}

			static string LabelText(Label label)
			{
				if (label.FormattedText != null)
					return string.Concat(label.FormattedText.Spans.Select(s => s.Text));
				return label.Text;
			}

			/// <summary>
			/// A tap on a view with a tap effect (the routing effect TapEffect) runs the effect's tap command.
			/// </summary>
			static Action TapEffect(View view)
			{
				var effect = view.Effects.FirstOrDefault(e => e.GetType().Name == "TapEffect");
				if (effect == null)
					return null;
				BindableProperty Property(string name) => (BindableProperty)effect.GetType().GetField(name, BindingFlags.Public | BindingFlags.Static)?.GetValue(null);
				var command = view.GetValue(Property("TapCommandProperty")) as System.Windows.Input.ICommand;
				var parameter = view.GetValue(Property("TapCommandParameterProperty"));
				return command == null ? null : () =>
				{
					if (command.CanExecute(parameter))
						command.Execute(parameter);
				};
			}

			void AddTapGesture(View view, string text)
			{
				var effect = TapEffect(view);
				if (effect != null)
					Tappables.Add(new Tappable { Text = text, Enabled = view.IsEnabled, Tap = effect });
				foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
				{
					var recognizer = tap;
					Tappables.Add(new Tappable { Text = text, Enabled = view.IsEnabled, Tap = () => recognizer.SendTapped(view) });
				}
			}

			void WriteField(int depth, View view, string placeholder, string value, Func<string, string> enter)
			{
				var name = !string.IsNullOrWhiteSpace(placeholder) ? placeholder : !string.IsNullOrWhiteSpace(view.AutomationId) ? view.AutomationId : lastLabel;
				Line(depth, "[" + (name ?? "field") + ": " + (value ?? string.Empty) + "]" + (view.IsEnabled ? string.Empty : " read-only"));
				var field = new Field { Name = name, Enabled = view.IsEnabled && !(view is InputView iv && iv.IsReadOnly), Enter = enter };
				Fields.Add(field);
				if (lastLabel != null && lastLabel != name)
					Fields.Add(new Field { Name = lastLabel, Enabled = field.Enabled, Enter = enter });
			}

			void WriteList(ListView list, int depth)
			{
				if (list.Header is string header)
					Line(depth, header);
				else if (list.Header is Element headerElement)
					WriteElement(headerElement, depth);
				ITemplatedItemsList<Cell> items = list.TemplatedItems;
				if (list.IsGroupingEnabled)
				{
					for (var g = 0; g < items.Count; g++)
					{
						var group = items.GetGroup(g);
						Line(depth, "# " + CellText(items[g], depth));
						for (var i = 0; i < group.Count; i++)
						{
							var cell = group[i];
							var (groupIndex, itemIndex) = (g, i);
							WriteRow(list, cell, depth, () => list.NotifyRowTapped(groupIndex, itemIndex, cell));
						}
					}
				}
				else
				{
					for (var i = 0; i < items.Count; i++)
					{
						var cell = items[i];
						var index = i;
						WriteRow(list, cell, depth, () => list.NotifyRowTapped(index, cell));
					}
				}
				if (list.Footer is string footer)
					Line(depth, footer);
				else if (list.Footer is Element footerElement)
					WriteElement(footerElement, depth);
			}

			void WriteRow(ListView list, Cell cell, int depth, Action tap)
			{
				var mark = sb.Length;
				var text = CellText(cell, depth + 1);
				if (text != null)
					Line(depth, "- " + text);
				var rowText = text ?? System.Text.RegularExpressions.Regex.Replace(sb.ToString(mark, sb.Length - mark), @"\s+", " ").Trim();
				if (text == null)
					sb.Insert(mark, new string(' ', depth * 2) + "-" + Environment.NewLine);
				Tappables.Add(new Tappable { Text = rowText, Enabled = list.IsEnabled && cell.IsEnabled, Tap = tap });
				foreach (var action in cell.ContextActions)
				{
					var menu = action;
					Tappables.Add(new Tappable { Text = action.Text + " " + rowText, Enabled = action.IsEnabled, Tap = () => ((IMenuItemController)menu).Activate() });
				}
			}

			/// <summary>A text cell's text; a view cell's view is written out and null returned.</summary>
			string CellText(Cell cell, int depth)
			{
				switch (cell)
				{
					case TextCell textCell:
						return textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? string.Empty : " / " + textCell.Detail);
					case SwitchCell switchCell:
						return "[" + (switchCell.On ? "on" : "off") + "] " + switchCell.Text;
					case EntryCell entryCell:
						return "[" + entryCell.Label + ": " + entryCell.Text + "]";
					case ViewCell viewCell when viewCell.View != null:
						WriteElement(viewCell.View, depth);
						return null;
					default:
						return cell?.BindingContext?.ToString();
				}
			}

			void WriteCollection(CollectionView collection, int depth)
			{
				if (collection.ItemsSource == null)
					return;
				var any = false;
				foreach (var item in collection.ItemsSource)
				{
					any = true;
					var template = collection.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, collection) : collection.ItemTemplate;
					var mark = sb.Length;
					var tapsBefore = Tappables.Count;
					if (template?.CreateContent() is View view)
					{
						view.BindingContext = item;
						view.Parent = collection;
						Line(depth, "-");
						WriteElement(view, depth + 1);
					}
					else
						Line(depth, "- " + item);
					var rowText = System.Text.RegularExpressions.Regex.Replace(sb.ToString(mark, sb.Length - mark), @"[\s-]+", " ").Trim();
					if (collection.SelectionMode != SelectionMode.None)
					{
						var selected = item;
						Tappables.Add(new Tappable { Text = rowText, Enabled = collection.IsEnabled, Tap = () => collection.SelectedItem = selected });
					}
				}
				if (!any && collection.EmptyView is string empty)
					Line(depth, empty);
			}
		}
	}
}
