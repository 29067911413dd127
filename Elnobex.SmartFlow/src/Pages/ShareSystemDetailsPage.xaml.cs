/*
 * Code-behind for a XAML page that adds no logic beyond building its compiled markup.
 */
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShareSystemDetailsPage : ContentPageBase
    {
        public ShareSystemDetailsPage()
        {
            // Builds the XAML-declared controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
