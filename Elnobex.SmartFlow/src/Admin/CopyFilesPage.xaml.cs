/*
 * Xamarin.Forms page code-behind with build-time compiled XAML; it adds no logic beyond loading
 * that markup.
 */
using Elnobex.Mobile.Core.Pages;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Admin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CopyFilesPage : ContentPageBase
    {
        public CopyFilesPage()
        {
            // Builds the controls declared in the paired XAML; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
