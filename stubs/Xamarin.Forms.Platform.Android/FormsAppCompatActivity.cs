// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity: the activity that holds a
// Xamarin.Forms Application, forwarding the activity lifecycle to it.
using System;
using System.Linq;
using Android.App;
using Android.OS;
using XFApplication = Xamarin.Forms.Application;

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : Activity
	{
		XFApplication application;
		bool started;

		public static int TabLayoutResource { get; set; }

		public static int ToolbarResource { get; set; }

		/// <summary>The Xamarin.Forms application this activity shows.</summary>
		public XFApplication FormsApplication => application;

		protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

		/// <summary>Makes the application the current one and shows its MainPage; it starts when the activity does.</summary>
		protected void LoadApplication(XFApplication application)
		{
			if (application == null)
				throw new ArgumentNullException(nameof(application));
			this.application = application;
			XFApplication.SetCurrentApplication(application);
			application.MainPage?.SendAppearing();
			if (started)
				application.SendStart();
		}

		protected override void OnStart()
		{
			base.OnStart();
			if (!started)
			{
				started = true;
				application?.SendStart();
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (paused)
				application?.SendResume();
			paused = false;
		}

		bool paused;

		protected override void OnPause()
		{
			base.OnPause();
			paused = true;
			application?.SendSleep();
		}

		/// <summary>The back button goes to the page first; when it does not handle it, the activity closes.</summary>
		public override void OnBackPressed()
		{
			// The top modal page first, as the platform's navigation model does: a modal page pops itself.
			var page = application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application?.MainPage;
			if (page != null && page.SendBackButtonPressed())
				return;
			base.OnBackPressed();
		}
	}
}
