// Stand-in for Xamarin.Forms.Platform.Android's WebViewRenderer and the Android WebView it drives: it loads
// a Forms WebView's URL over HTTP, raising Navigating before each load and each redirect (the app may cancel
// it, as Android's WebViewClient lets it) and Navigated when the page has loaded or failed, and keeps the
// loaded page's text, links and forms, so that the phone's screen can show them, a tap can follow a link or
// submit a form, and typing fills a form's field.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
	public sealed class WebViewRenderer
	{
		static readonly ConditionalWeakTable<WebView, WebViewRenderer> renderers = new ConditionalWeakTable<WebView, WebViewRenderer>();
		static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
		readonly WebView element;
		string requestedUrl;

		WebViewRenderer(WebView element)
		{
			this.element = element;
			element.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == WebView.SourceProperty.PropertyName)
					Device.BeginInvokeOnMainThread(LoadSource);
			};
			Device.BeginInvokeOnMainThread(LoadSource);
		}

		/// <summary>The renderer of this web view, made (and its page loaded) when the view is first shown.</summary>
		public static WebViewRenderer For(WebView element) => renderers.GetValue(element, e => new WebViewRenderer(e));

		/// <summary>The address of the page shown.</summary>
		public string Url { get; private set; }

		/// <summary>The page's text, a line per block, without its links.</summary>
		public IReadOnlyList<string> Lines { get; private set; } = new string[0];

		/// <summary>The page's links: their text and address.</summary>
		public IReadOnlyList<KeyValuePair<string, string>> Links { get; private set; } = new KeyValuePair<string, string>[0];

		/// <summary>The fields of the page's forms: their label (placeholder, else name) and value.</summary>
		public IReadOnlyList<FormField> Fields { get; private set; } = new FormField[0];

		/// <summary>The submit buttons of the page's forms.</summary>
		public IReadOnlyList<FormButton> Buttons { get; private set; } = new FormButton[0];

		/// <summary>Follows a link of the page, as a tap on it does.</summary>
		public void Follow(string href) => Navigate(Resolve(href));

		/// <summary>Sends the button's form with the values of its fields, as a tap on the button does.</summary>
		public void Submit(FormButton button)
		{
			var values = Fields.Where(f => f.Form == button.Form && f.Name.Length > 0).Select(f => new KeyValuePair<string, string>(f.Name, f.Value ?? string.Empty));
			if (button.Form.Post)
				Navigate(Resolve(button.Form.Action), 0, new FormUrlEncodedContent(values));
			else
				Navigate(Resolve(button.Form.Action) + "?" + new FormUrlEncodedContent(values).ReadAsStringAsync().Result);
		}

		string Resolve(string href) => Uri.TryCreate(Url, UriKind.Absolute, out var baseUri) ? new Uri(baseUri, href ?? string.Empty).ToString() : href;

		void LoadSource()
		{
			var url = (element.Source as UrlWebViewSource)?.Url;
			if (string.IsNullOrWhiteSpace(url) || url == requestedUrl)
				return;
			requestedUrl = url;
			Navigate(url);
		}

		/// <summary>Runs on the UI thread; the page is fetched (or the form posted) off it and shown back on it.</summary>
		void Navigate(string url, int redirects = 0, HttpContent form = null)
		{
			var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url);
			((IWebViewController)element).SendNavigating(navigating);
			if (navigating.Cancel)
				return;
			if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
			{
				Show(url, string.Empty);
				Navigated(url, WebNavigationResult.Success);
				return;
			}
			Task.Run(async () =>
			{
				var response = form == null ? await http.GetAsync(uri) : await http.PostAsync(uri, form);
				return (Response: response, Html: await response.Content.ReadAsStringAsync());
			}).ContinueWith(fetch => Device.BeginInvokeOnMainThread(() =>
			{
				if (fetch.IsFaulted)
				{
					Navigated(url, WebNavigationResult.Failure);
					return;
				}
				var (response, html) = fetch.Result;
				var status = (int)response.StatusCode;
				if (status >= 300 && status < 400 && response.Headers.Location != null)
				{
					if (redirects < 10)
						Navigate(new Uri(uri, response.Headers.Location).ToString(), redirects + 1);
					else
						Navigated(url, WebNavigationResult.Failure);
					return;
				}
				Show(url, html);
				Navigated(url, response.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure);
			}));
		}

		void Navigated(string url, WebNavigationResult result)
		{
			((IWebViewController)element).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, result));
		}

		void Show(string url, string html)
		{
			var links = Regex.Matches(html, "<a\\s[^>]*href\\s*=\\s*\"([^\"]*)\"[^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline)
				.Cast<Match>()
				.Select(m => new KeyValuePair<string, string>(TextOf(m.Groups[2].Value), WebUtility.HtmlDecode(m.Groups[1].Value)))
				.ToList();
			var body = Regex.Replace(html, "<(script|style|head)[^>]*>.*?</\\1>|<a\\s.*?</a>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			var fields = new List<FormField>();
			var buttons = new List<FormButton>();
			foreach (Match match in Regex.Matches(body, "<form([^>]*)>(.*?)</form>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				var form = new Form(Attribute(match.Groups[1].Value, "action") ?? url, Attribute(match.Groups[1].Value, "method")?.ToLowerInvariant() == "post");
				foreach (Match control in Regex.Matches(match.Groups[2].Value, "<input([^>]*)>|<button([^>]*)>(.*?)</button>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
				{
					var attributes = control.Groups[1].Success ? control.Groups[1].Value : control.Groups[2].Value;
					var type = Attribute(attributes, "type")?.ToLowerInvariant() ?? (control.Groups[1].Success ? "text" : "submit");
					if (type == "submit")
						buttons.Add(new FormButton(form, control.Groups[3].Success ? TextOf(control.Groups[3].Value) : Attribute(attributes, "value")));
					else
						fields.Add(new FormField(form, Attribute(attributes, "name") ?? string.Empty, Attribute(attributes, "placeholder") ?? Attribute(attributes, "name"), type) { Value = Attribute(attributes, "value") });
				}
			}
			body = Regex.Replace(body, "<form[^>]*>.*?</form>", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Singleline);
			var lines = Regex.Split(body, "<(?:br|p|div|h[1-6]|li|tr|/p|/div|/h[1-6])[^>]*>", RegexOptions.IgnoreCase)
				.Select(TextOf)
				.Where(l => l.Length > 0)
				.ToList();
			Url = url;
			Lines = lines;
			Links = links;
			Fields = fields;
			Buttons = buttons;
		}

		static string Attribute(string attributes, string name)
		{
			var match = Regex.Match(attributes, "\\b" + name + "\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);
			return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
		}

		public sealed class Form
		{
			internal Form(string action, bool post)
			{
				Action = action;
				Post = post;
			}

			public string Action { get; }

			public bool Post { get; }
		}

		/// <summary>A field of a form; hidden fields are sent with it but not shown.</summary>
		public sealed class FormField
		{
			internal FormField(Form form, string name, string label, string type)
			{
				Form = form;
				Name = name;
				Label = label;
				Type = type;
			}

			public Form Form { get; }

			public string Name { get; }

			public string Label { get; }

			public string Type { get; }

			public string Value { get; set; }
		}

		public sealed class FormButton
		{
			internal FormButton(Form form, string text)
			{
				Form = form;
				Text = text;
			}

			public Form Form { get; }

			public string Text { get; }
		}

		static string TextOf(string html) => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")), "\\s+", " ").Trim();
	}
}
