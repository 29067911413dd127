/*
 * Code-behind for a XAML page, compiled ahead of time, whose only logic loads its markup.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
	[SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
	[SuppressMessage("ReSharper", "PartialTypeWithSinglePart")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectLanguagePage : ContentPageBase
	{
		public SelectLanguagePage()
		{
			// Builds the controls declared in the paired XAML, so code using them must run after
			// this call.
			InitializeComponent();
		}
	}
}
