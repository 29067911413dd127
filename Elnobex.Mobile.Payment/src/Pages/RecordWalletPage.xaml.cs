/*
 * Compiled XAML page whose bindings resolve against the view model passed to its constructor.
 */
using Elnobex.Mobile.Payment.ViewModels;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Payment.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RecordWalletPage : ContentPageWithResult
	{
		public RecordWalletPage(RecordWalletPageViewModel recordWalletPageViewModel)
		{
			// Set before InitializeComponent so bindings created while the XAML loads already see
			// the view model.
			BindingContext = recordWalletPageViewModel;
			InitializeComponent();
		}
	}
}
