/*
 * Code-behind for a XAML page built on ContentPageBase, whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Elnobex.Mobile.Workflow;
using Elnobex.Mobile.Core.UI;
using Elnobex.Mobile.Core.Pages;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyPage : ContentPageBase
    {
        public SurveyPage()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
