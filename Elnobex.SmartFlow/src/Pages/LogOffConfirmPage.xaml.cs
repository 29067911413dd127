/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogOffConfirmPage : ContentPageBase
    {
        public LogOffConfirmPage()
        {
            // Builds the controls declared in the paired XAML, so it must run before they are
            // used.
            InitializeComponent();
        }
    }
}
