/*
 * Gives the notification icon's generated drawable id; the private constructor keeps the class
 * from being instantiated.
 */
#pragma warning disable 1591

namespace Elnobex.Mobile.RMQService.Android
{
	public partial class Resource
	{
		public partial class Drawable
		{
			// aapt resource value: 0x7f080000
			public static int ic_notification_elnobex = 2131230720;

			private Drawable()
			{
			}
		}
	}
}
#pragma warning restore 1591
