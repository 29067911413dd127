using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Views
{
    /// <summary>
    /// The collection page in landscape: the side layout's templates sit beside the main ones.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListPageLandscapeView : ContentView
    {
        public ListPageLandscapeView()
        {
            InitializeComponent();
        }
    }
}
