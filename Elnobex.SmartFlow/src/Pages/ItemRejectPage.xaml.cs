/*
 * Xamarin.Forms page whose layout comes entirely from XAML compiled at build time; it adds no
 * logic.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Localisation;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemRejectPage : ContentPageBase {
        public ItemRejectPage() {
            // Loads the controls declared in the paired XAML, so named elements are null until
            // this runs.
            InitializeComponent();
        }
    }
}
