#pragma warning disable 1591

namespace Elnobex.SmartFlow.Droid {
	
	
	/// <summary>Application and library resources</summary>
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7F120000
			public const int file_paths = 2131886080;
			
			// aapt resource value: 0x7F120001
			public const int image_share_filepaths = 2131886081;
			
			// aapt resource value: 0x7F120002
			public const int xamarin_essentials_fileprovider_file_paths = 2131886082;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591
