/*
 * Code-behind for a compiled XAML page whose only logic is building the controls declared in its
 * markup.
 */
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Elnobex.Mobile.Core.UI;
using Elnobex.Mobile.Localisation;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginByDriverCardPage : Elnobex.Mobile.Core.Pages.ContentPageBase
    {
        public LoginByDriverCardPage()
        {
            // Builds the XAML-declared layout; named controls stay null until this call runs.
            InitializeComponent();
        }
    }
}
