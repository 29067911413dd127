/*
 * Code-behind for XAML markup that is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClauseCodePage {
        public ClauseCodePage() {
            // Builds the XAML-declared elements, so it must run before they are used.
            InitializeComponent();
        }
    }
}
