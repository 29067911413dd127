/*
 * Generated drawable id of the location notification icon; the class cannot be instantiated.
 */
#pragma warning disable 1591

namespace Elnobex.Mobile.Tracking.Droid {
	
	
	public partial class Resource {
		
		public partial class Drawable {
			
			public static int location_notification = 2131230721;
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
