/*
 * Cash payment page that takes its view model through the constructor and binds its compiled XAML
 * to it.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
	[ExcludeFromCodeCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CashPaymentPage : ContentPage
	{
		public CashPaymentPage (CashPaymentViewModel cashPaymentViewModel)
		{
			// This is set before InitializeComponent, so the XAML bindings resolve against the
			// view model as soon as they are created.
			BindingContext = cashPaymentViewModel;
			InitializeComponent ();
		}
	}
}
