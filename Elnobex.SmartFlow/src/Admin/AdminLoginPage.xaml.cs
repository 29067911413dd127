/*
 * Code-behind for the admin PIN page; it only loads the compiled XAML layout.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Admin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdminLoginPage : ContentPageBase
    {
        public AdminLoginPage()
        {
            InitializeComponent();
        }
    }
}
