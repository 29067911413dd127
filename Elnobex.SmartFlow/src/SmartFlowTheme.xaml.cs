/*
 * Resource dictionary whose entries come from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;

namespace Elnobex.SmartFlow
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SmartFlowTheme : ResourceDictionary
    {
        public SmartFlowTheme()
        {
            // Fills the dictionary with the resources declared in that XAML.
            InitializeComponent();
        }
    }
}
