/*
 * Code-behind for a compiled XAML view that loads its markup content on construction and exposes a
 * public LayoutId.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TwoLineFrame : ContentView
	{
		public const string LayoutId = "TwoLineFrame";

		public TwoLineFrame()
		{
			InitializeComponent();
		}
	}
}
