/*
 * Shows an error screen: the page's layout is compiled from XAML and bound to the supplied error
 * view model.
 */
using Elnobex.Mobile.Printing.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Printing.Pages
{
	[ExcludeFromCodeCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ErrorPage : ContentPage
	{
		public ErrorPage(ErrorPageViewModel viewModel)
		{
			// Set before InitializeComponent so that XAML bindings resolve against the view model
			// as soon as they are created.
			BindingContext = viewModel;
			InitializeComponent();
		}
	}
}
