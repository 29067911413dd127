// Stand-in for Xamarin.Forms.Platform.Android's WebViewRenderer and the Android WebView it drives: it loads
// a Forms WebView's URL over HTTP, raising Navigating before each load and each redirect (the app may cancel
// it, as Android's WebViewClient lets it) and Navigated when the page has loaded or failed, and keeps the
// loaded page's text and links, so that the phone's screen can show them and a tap can follow a link.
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

		/// <summary>Follows a link of the page, as a tap on it does.</summary>
		public void Follow(string href)
		{
			var url = Uri.TryCreate(Url, UriKind.Absolute, out var baseUri) ? new Uri(baseUri, href).ToString() : href;
			Navigate(url);
		}

		void LoadSource()
		{
			var url = (element.Source as UrlWebViewSource)?.Url;
			if (string.IsNullOrWhiteSpace(url) || url == requestedUrl)
				return;
			requestedUrl = url;
			Navigate(url);
		}

		/// <summary>Runs on the UI thread; the page is fetched off it and shown back on it.</summary>
		void Navigate(string url, int redirects = 0)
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
				var response = await http.GetAsync(uri);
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
			var lines = Regex.Split(body, "<(?:br|p|div|h[1-6]|li|tr|/p|/div|/h[1-6])[^>]*>", RegexOptions.IgnoreCase)
				.Select(TextOf)
				.Where(l => l.Length > 0)
				.ToList();
			Url = url;
			Lines = lines;
			Links = links;
		}

		static string TextOf(string html) => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", " ")), "\\s+", " ").Trim();
	}
}
