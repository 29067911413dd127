/*
 * Code-behind for a XAML-compiled page that only loads its markup and adds no logic beyond
 * ContentPageBase.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectStorePage : ContentPageBase
    {
        public SelectStorePage()
        {
            // Builds the controls declared in the page's XAML, so it must run before the page is
            // used.
            this.InitializeComponent();
        }
    }
}
