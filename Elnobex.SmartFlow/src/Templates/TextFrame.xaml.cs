/*
 * Code-behind for a compiled XAML view whose constructor builds the markup-defined content;
 * LayoutId is visible only inside its assembly.
 */
using Elnobex.Mobile.Core.Converters;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TextFrame : ContentView
	{
		internal const string LayoutId = "TextFrame";

		public TextFrame ()
		{
			InitializeComponent ();
		}
	}
}
