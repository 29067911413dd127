/*
 * Content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OneLineFrame : ContentView
	{
		/// <summary>
		/// Internal, unlike the public ids of the sibling views, so only this assembly can read it.
		/// </summary>
		internal const string LayoutId = "OneLineFrame";

		public OneLineFrame()
		{
			InitializeComponent();
		}
	}
}
