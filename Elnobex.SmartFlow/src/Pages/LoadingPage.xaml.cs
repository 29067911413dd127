/*
 * Code-behind for a XAML page whose list view drops its selection as soon as a row is picked.
 */
namespace Elnobex.SmartFlow.Pages
{
	using Elnobex.Mobile.Core.Pages;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoadingPage : ContentPageBase
	{
		public LoadingPage()
		{
			InitializeComponent();

			ContainerListView.ItemSelected += ContainerListView_ItemSelected;
		}

		private void ContainerListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Clearing the selection removes the highlight and lets the same row be selected
			// again.
			ContainerListView.SelectedItem = null;
		}
	}
}
