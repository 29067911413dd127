/*
 * Code-behind that builds this page from its XAML, compiled at build time, and adds no logic of
 * its own.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvisioningCodePage : ContentPageBase
    {
        public ProvisioningCodePage()
        {
            // Creates the controls declared in XAML, so any named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
