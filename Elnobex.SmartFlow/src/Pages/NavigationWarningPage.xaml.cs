/*
 * A page with no code of its own; all its content comes from its XAML, compiled at build time.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationWarningPage : ContentPageBase
    {
        public NavigationWarningPage()
        {
            // Builds the controls declared in the XAML, so it must run before any of them are
            // used.
            InitializeComponent();
        }
    }
}
