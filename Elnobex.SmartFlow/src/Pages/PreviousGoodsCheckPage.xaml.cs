/*
 * Code-behind for a XAML page compiled at build time; it adds no behaviour beyond loading its
 * markup.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviousGoodsCheckPage : ContentPageBase
    {
        public PreviousGoodsCheckPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
