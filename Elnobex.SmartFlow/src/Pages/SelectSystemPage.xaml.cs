/*
 * Code-behind for a XAML page compiled with XamlCompilation; the constructor only loads its layout
 * through InitializeComponent.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectSystemPage : ContentPageBase
    {
        public SelectSystemPage()
        {
            InitializeComponent();
        }
    }
}
