/*
 * Code-behind for a compiled XAML view; its constructor loads the markup content, and LayoutId is
 * public.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TwoByTwoFrame : ContentView
	{
		public const string LayoutId = "TwoByTwoFrame";

		public TwoByTwoFrame()
		{
			InitializeComponent();
		}
	}
}
