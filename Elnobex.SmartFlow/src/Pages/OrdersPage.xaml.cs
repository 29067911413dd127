/*
 * Xamarin.Forms page code-behind whose list clears its selection right after each pick, so tapped
 * rows don't stay highlighted.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrdersPage
    {
        public OrdersPage()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, because that call creates the ListView
            // element.
            ListView.ItemSelected += ListView_ItemSelected;
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ListView.SelectedItem = null;
        }
    }
}
