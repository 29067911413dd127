/*
 * Code-behind for a page whose layout is defined in compiled XAML; the constructor just loads that
 * markup.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Workflow;
using Elnobex.SmartFlow.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JourneyLogonPage : ContentPageBase
    {
        public JourneyLogonPage()
        {
            // The XAML-generated InitializeComponent builds the view tree, so named elements exist
            // only after this call.
            InitializeComponent();
        }
    }
}
