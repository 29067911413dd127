// Stand-in for Mono.Android's touch input: Android.Views.MotionEvent and the activity's part in it
// (DispatchTouchEvent, which every touch on the screen passes through), and the activity's requested
// screen orientation.
using Android.Content.PM;
using Android.Views;

namespace Android.Views
{
	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
		Cancel = 3,
	}

	/// <summary>One touch of one finger: what it did and where on the screen, in pixels.</summary>
	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float x;
		readonly float y;

		MotionEvent(MotionEventActions action, float x, float y)
		{
			Action = action;
			this.x = x;
			this.y = y;
		}

		public MotionEventActions Action { get; }

		public float GetX() => x;

		public float GetY() => y;

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
			=> new MotionEvent(action, x, y);
	}
}

namespace Android.App
{
	public partial class Activity
	{
		/// <summary>The orientation the activity asks the screen for; unspecified lets the device choose.</summary>
		public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

		/// <summary>
		/// Every touch on the activity's screen comes here first. There are no native views behind the
		/// Xamarin.Forms page, so nothing consumes it.
		/// </summary>
		public virtual bool DispatchTouchEvent(MotionEvent ev) => false;
	}
}
