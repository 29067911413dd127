/*
 * Turns an XAML image reference into an ImageSource loaded from an embedded resource in some
 * assembly. ProvideValue asks GetResourceLocation to split Source into an assembly name and a
 * dotted resource path. It stores the result in Location and passes both parts to
 * ImageSource.FromResource.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Core.MarkupExtensions
{
	[ContentProperty("Source")]
	public class ImageResourceExtension : IMarkupExtension
	{
		private const string PathDelimiter = "/";

		public string Source { get; set; }
		public ResourceLocation Location { get; private set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			// With no Source there is no image, and Location keeps whatever value it had before.
			if (Source == null)
            {
                return null;
            }

			Location = GetResourceLocation();

			return ImageSource.FromResource(Location.ResourcePath, Location.Assembly);
		}

		private ResourceLocation GetResourceLocation()
		{
			// Example: "Other.Lib/icon.png" loads assembly "Other.Lib" and resource
			// "Other.Lib.icon.png"; "icon.png" maps to "Elnobex.Mobile.Core.Resources.icon.png".
			var delimiterIndex = Source.IndexOf(PathDelimiter, StringComparison.CurrentCultureIgnoreCase);

			var returnValue = new ResourceLocation();
			// An index of 0 (a leading slash) and -1 (no slash) both fall back to the core
			// assembly's Resources folder.
			if (delimiterIndex <= 0)
			{
				returnValue.Assembly = GetAssembly("Elnobex.Mobile.Core");
				returnValue.ResourcePath = "Elnobex.Mobile.Core.Resources." + Source;
			}
			else
			{
				returnValue.Assembly = GetAssembly(Source.Substring(0, delimiterIndex));
				// Every slash becomes a dot, so "A/B/c.png" gives resource "A.B.c.png" from
				// assembly "A".
				returnValue.ResourcePath = Source.Replace(PathDelimiter, ".");
			}
			return returnValue;
		}

		private Assembly GetAssembly(string name)
		{
			try
			{
				return Assembly.Load(new AssemblyName(name));
			}
			catch (System.IO.FileNotFoundException)
			{
				// A missing assembly gives a null Assembly in the location rather than an
				// exception.
				return null;
			}
		}

		public class ResourceLocation
		{
			public Assembly Assembly { get; set; }
			public string ResourcePath { get; set; }
		}
	}
}
