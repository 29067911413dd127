#pragma warning disable 1591

namespace Elnobex.Mobile.RMQService.Android
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.2.120")]
	public partial class Resource
	{
		public partial class Styleable
		{
			/// <summary>
			/// Private constructor keeps this generated holder from being instantiated; it only
			/// groups static ids.
			/// </summary>
			private Styleable()
			{
			}
		}
		
		public partial class Xml
		{
			// aapt resource value: 0x7f110000
			public static int image_share_filepaths = 2131755008;
			
			// aapt resource value: 0x7f110001
			public static int standalone_badge = 2131755009;
			
			// aapt resource value: 0x7f110002
			public static int standalone_badge_gravity_bottom_end = 2131755010;
			
			// aapt resource value: 0x7f110003
			public static int standalone_badge_gravity_bottom_start = 2131755011;
			
			// aapt resource value: 0x7f110004
			public static int standalone_badge_gravity_top_start = 2131755012;
			
			// aapt resource value: 0x7f110005
			public static int standalone_badge_offset = 2131755013;
			
			// aapt resource value: 0x7f110006
			public static int xamarin_essentials_fileprovider_file_paths = 2131755014;
			
			/// <summary>
			/// Runs once before any Xml id is read, so the ids can be refreshed from the runtime's
			/// resource manager first.
			/// </summary>
			static Xml()
			{
				// Lets the Android runtime overwrite these static fields with the ids assigned at
				// app build time.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
