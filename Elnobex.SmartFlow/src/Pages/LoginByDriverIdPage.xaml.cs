/*
 * Xamarin.Forms page code-behind that adds no logic of its own; its content comes from the paired
 * XAML markup.
 */
using Elnobex.Mobile.Localisation;
using Newtonsoft.Json;
using Elnobex.Mobile.Core.UI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginByDriverIdPage
    {
        public LoginByDriverIdPage()
        {
            // Named controls from the XAML stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
