/*
 * Code-behind for a page based on ContentPageBase whose layout comes from XAML compiled at build
 * time.
 */
using Elnobex.Mobile.Core.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemDetailsPage : ContentPageBase
    {
        public SystemDetailsPage()
        {
            // Creates the controls declared in the XAML, so none exist before this call.
            InitializeComponent();
        }
    }
}
