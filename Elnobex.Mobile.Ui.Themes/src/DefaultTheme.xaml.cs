/*
 * Supplies a resource dictionary whose XAML markup is compiled ahead of time and loaded on
 * construction.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Elnobex.Mobile.Ui.Themes
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DefaultTheme : ResourceDictionary
    {
        public DefaultTheme()
        {
            // Loads the compiled XAML resources into this dictionary.
            InitializeComponent();
        }
    }
}
