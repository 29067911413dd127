/*
 * Code-behind for a page whose XAML is compiled at build time; it adds no logic.
 */
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendDeviceLogsPage
    {
        public SendDeviceLogsPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
