/*
 * Code-behind for a compiled XAML page based on ContentPageBase, which only loads its markup when
 * constructed.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginByHaulierPinPage : ContentPageBase
    {
        public LoginByHaulierPinPage()
        {
            // Builds the controls declared in the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
