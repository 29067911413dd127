/*
 * Code-behind that builds the page's XAML layout and falls back to default Visual renderers on
 * Lollipop or iOS 14.
 */
using System.Diagnostics.CodeAnalysis;
using Elnobex.Mobile.Core.Pages;
using Elnobex.SmartFlow.Helpers;
using Xamarin.Forms;

namespace Elnobex.SmartFlow.Pages
{
    [ExcludeFromCodeCoverage]
    public partial class LoginByUsernamePage : ContentPageBase
    {
        public LoginByUsernamePage()
        {
            // Runs first so the Visual set below overrides any Visual the XAML assigns.
            InitializeComponent();

            if (PlatformVersionHelper.IsLollipop || PlatformVersionHelper.IsIOS14)
            {
                Visual = VisualMarker.Default;
            }
        }
    }
}
