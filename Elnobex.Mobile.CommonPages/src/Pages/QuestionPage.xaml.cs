/*
 * Code-behind for a compiled XAML page that adds no logic beyond loading its markup.
 */
using Elnobex.Mobile.Core.Pages;
using Elnobex.Mobile.Core.UI;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.CommonPages.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public partial class QuestionPage : ContentPageBase
    {
        public QuestionPage()
        {
            // Builds the controls declared in the XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
