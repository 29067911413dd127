/*
 * Xamarin.Forms page deriving from ContentPageBase, with its XAML layout compiled at build time.
 */
using System.CodeDom.Compiler;
using Elnobex.Mobile.Core.Pages;
using Xamarin.Forms.Xaml;

namespace Elnobex.SmartFlow.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AbortJourneyPage : ContentPageBase
    {
        public AbortJourneyPage()
        {
            // Builds the controls declared in the XAML; named elements are usable only after this
            // call.
            InitializeComponent();
        }
    }
}
