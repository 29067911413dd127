/*
 * Code-behind for a XAML page compiled at build time; it only loads its markup.
 */
using Elnobex.Mobile.Core.Pages;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PermissionRationalePage : ContentPageBase
    {
        public PermissionRationalePage()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
