/*
 * A Xamarin.Forms page whose content is defined entirely in build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimulateDigiTachoPage : ContentPage
    {
        /// <summary>
        /// Builds the page only from its XAML markup.
        /// </summary>
        public SimulateDigiTachoPage() => InitializeComponent();
    }
}
