/*
 * Code-behind for a page whose XAML is compiled at build time and loaded by its constructor.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteListPage : ContentPageBase
    {
        public SiteListPage()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
