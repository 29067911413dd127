/*
 * Code-behind for a compiled XAML page that loads its markup, then makes the code entry capitalize
 * each typed character.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SystemProvisioningPage : ContentPageBase
    {
        public SystemProvisioningPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates and assigns the named entry field.
            ProvisionCodeEntry.Keyboard = Xamarin.Forms.Keyboard.Create(Xamarin.Forms.KeyboardFlags.CapitalizeCharacter);
        }
    }
}
