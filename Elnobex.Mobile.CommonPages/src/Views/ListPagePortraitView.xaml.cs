using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Views
{
    /// <summary>
    /// The collection page in portrait: the side layout's templates sit under the main ones.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPagePortraitView : ContentView
    {
        public ListPagePortraitView()
        {
            InitializeComponent();
        }
    }
}
